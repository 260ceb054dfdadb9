// Stand-in for Google.Cloud.Firestore (the package is not served for net48 here): the mapping
// attributes the Modelo classes carry, the Timestamp value they hold, and a database client that
// has no cloud server to reach: references and ids are made locally as the real client does, and
// every read, write and listen fails with RpcException Unavailable, as with no network.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Google.Api.Gax;
using Grpc.Core;

namespace Google.Cloud.Firestore
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class FirestoreDataAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class FirestorePropertyAttribute : Attribute
    {
        public FirestorePropertyAttribute() { }
        public FirestorePropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ServerTimestampAttribute : Attribute
    {
    }

    /// <summary>A point in time in UTC, as Firestore stores it.</summary>
    public struct Timestamp
    {
        private readonly DateTime _utc;

        private Timestamp(DateTime utc) { _utc = utc; }

        public static Timestamp GetCurrentTimestamp() => new Timestamp(DateTime.UtcNow);

        public DateTime ToDateTime() => DateTime.SpecifyKind(_utc, DateTimeKind.Utc);

        public override string ToString() => ToDateTime().ToString("o");
    }

    public sealed class FirestoreDb
    {
        public string ProjectId { get; }

        private FirestoreDb(string projectId) { ProjectId = projectId; }

        /// <summary>
        /// The client argument is ignored here, unlike the library's Create, which sends its calls
        /// through that client.
        /// </summary>
        public static FirestoreDb Create(string projectId = null, V1.FirestoreClient client = null) => new FirestoreDb(projectId);

        public static Task<FirestoreDb> CreateAsync(string projectId = null, V1.FirestoreClient client = null) => Task.FromResult(Create(projectId, client));

        public CollectionReference Collection(string path) => new CollectionReference(this, path);

        internal static RpcException SemServidor() => new RpcException(new Status(StatusCode.Unavailable, "No Firestore server here"));
    }

    public sealed class FirestoreDbBuilder
    {
        public string ProjectId { get; set; }
        public EmulatorDetection EmulatorDetection { get; set; }

        /// <summary>
        /// EmulatorDetection is ignored here, while the library's builder can point the client at
        /// an emulator found through environment variables.
        /// </summary>
        public FirestoreDb Build() => FirestoreDb.Create(ProjectId);

        public Task<FirestoreDb> BuildAsync(CancellationToken cancellationToken = default) => FirestoreDb.CreateAsync(ProjectId);
    }

    public sealed class Filter
    {
        public string Path { get; }
        public object Value { get; }

        private Filter(string path, object value) { Path = path; Value = value; }

        public static Filter EqualTo(string fieldPath, object value) => new Filter(fieldPath, value);
    }

    public class Query
    {
        public FirestoreDb Database { get; }
        internal readonly List<Filter> Filtros;
        internal readonly int? Limite;

        internal Query(FirestoreDb database, List<Filter> filtros, int? limite)
        {
            Database = database;
            Filtros = filtros;
            Limite = limite;
        }

        public Query Where(Filter filter) => new Query(Database, new List<Filter>(Filtros) { filter }, Limite);

        public Query WhereEqualTo(string path, object value) => Where(Filter.EqualTo(path, value));

        public Query Limit(int limit) => new Query(Database, Filtros, limit);

        public Task<QuerySnapshot> GetSnapshotAsync(CancellationToken cancellationToken = default) => Task.FromException<QuerySnapshot>(FirestoreDb.SemServidor());

        public FirestoreChangeListener Listen(Action<QuerySnapshot> callback, CancellationToken cancellationToken = default)
            => new FirestoreChangeListener(Task.FromException(FirestoreDb.SemServidor()));
    }

    public sealed class CollectionReference : Query
    {
        private static readonly Random Aleatorio = new Random();
        public string Id { get; }

        internal CollectionReference(FirestoreDb database, string id) : base(database, new List<Filter>(), null) { Id = id; }

        /// <summary>A new document with a random 20-character id, made locally.</summary>
        public DocumentReference Document()
        {
            const string letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            char[] id = new char[20];
            lock (Aleatorio)
                for (int i = 0; i < id.Length; i++)
                    id[i] = letras[Aleatorio.Next(letras.Length)];
            return Document(new string(id));
        }

        /// <summary>
        /// The whole path becomes the id here, while the library splits a path with slashes into
        /// nested collections and documents.
        /// </summary>
        public DocumentReference Document(string path) => new DocumentReference(this, path);
    }

    public sealed class DocumentReference
    {
        public CollectionReference Parent { get; }
        public string Id { get; }

        internal DocumentReference(CollectionReference parent, string id) { Parent = parent; Id = id; }

        public Task<WriteResult> SetAsync(object documentData, SetOptions options = null, CancellationToken cancellationToken = default)
            => Task.FromException<WriteResult>(FirestoreDb.SemServidor());

        public Task<DocumentSnapshot> GetSnapshotAsync(CancellationToken cancellationToken = default)
            => Task.FromException<DocumentSnapshot>(FirestoreDb.SemServidor());
    }

    public sealed class WriteResult
    {
    }

    public sealed class SetOptions
    {
        public bool Merge { get; }

        private SetOptions(bool merge) { Merge = merge; }

        public static SetOptions MergeAll { get; } = new SetOptions(true);
    }

    /// <summary>Never made here: reads fail before any snapshot arrives.</summary>
    public sealed class DocumentSnapshot
    {
        private DocumentSnapshot() { }

        public bool Exists { get; }

        /// <summary>
        /// Gives default(T) without reading any data, unlike the library, which builds a T from the
        /// document's fields.
        /// </summary>
        public T ConvertTo<T>() => default(T);
    }

    public sealed class DocumentChange
    {
        private DocumentChange() { }

        public DocumentSnapshot Document { get; }
    }

    public sealed class QuerySnapshot : IEnumerable<DocumentSnapshot>
    {
        private QuerySnapshot() { }

        public IReadOnlyList<DocumentSnapshot> Documents { get; } = new List<DocumentSnapshot>();
        public IReadOnlyList<DocumentChange> Changes { get; } = new List<DocumentChange>();

        public IEnumerator<DocumentSnapshot> GetEnumerator() => Documents.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class FirestoreChangeListener
    {
        public Task ListenerTask { get; }

        internal FirestoreChangeListener(Task listenerTask) { ListenerTask = listenerTask; }

        /// <summary>
        /// Finishes at once, since no listener runs here that would need stopping.
        /// </summary>
        public Task StopAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
    }
}

namespace Google.Cloud.Firestore.V1
{
    using Grpc.Core;

    public abstract class FirestoreClient
    {
    }

    public static class Firestore
    {
        public class FirestoreClient
        {
            public FirestoreClient(ChannelBase channel) { }
        }
    }

    public sealed class FirestoreSettings
    {
        public static FirestoreSettings GetDefault() => new FirestoreSettings();
    }

    public sealed class FirestoreClientImpl : FirestoreClient
    {
        public FirestoreClientImpl(Firestore.FirestoreClient grpcClient, FirestoreSettings settings, object logger = null)
        {
        }
    }
}
