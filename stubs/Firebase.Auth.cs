// Stand-in for Firebase.Auth (FirebaseAuthentication.net, not served for net48 here): the sign-in
// service of the cloud account cannot be had, so every sign-in and password reset is refused with
// FirebaseAuthException, as an unreachable server would leave it.
using System;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    /// <summary>
    /// Only Undefined exists here, while the library's enum has many reasons, such as a wrong
    /// password or an unknown email, so code that matches on any other reason never sees it.
    /// </summary>
    public enum AuthErrorReason
    {
        Undefined,
    }

    public class FirebaseAuthException : Exception
    {
        public FirebaseAuthException(string message, AuthErrorReason reason) : base(message)
        {
            Reason = reason;
        }

        public AuthErrorReason Reason { get; }
    }

    public class FirebaseConfig
    {
        public FirebaseConfig(string apiKey) { ApiKey = apiKey; }

        public string ApiKey { get; set; }
    }

    public class User
    {
        public string LocalId { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public bool IsEmailVerified { get; set; }
        public string CustomClaims { get; set; }
    }

    public class FirebaseAuth
    {
        public string FirebaseToken { get; set; }
        public int ExpiresIn { get; set; }
        public DateTime Created { get; set; }
        public User User { get; set; }

        public bool IsExpired() => DateTime.Now > Created.AddSeconds(ExpiresIn - 10);
    }

    public class FirebaseAuthLink : FirebaseAuth
    {
        internal FirebaseAuthLink() { }

        public Task<FirebaseAuthLink> GetFreshAuthAsync() => Task.FromException<FirebaseAuthLink>(FirebaseAuthProvider.SemServidor());
    }

    public class FirebaseAuthProvider
    {
        public FirebaseAuthProvider(FirebaseConfig authConfig) { Config = authConfig; }

        public FirebaseConfig Config { get; }
        public string EmulatorUrl { get; private set; }

        public void UseAuthEmulator(string url) { EmulatorUrl = url; }

        public Task<FirebaseAuthLink> SignInWithEmailAndPasswordAsync(string email, string password)
            => Task.FromException<FirebaseAuthLink>(SemServidor());

        public Task SendPasswordResetEmailAsync(string email) => Task.FromException(SemServidor());

        internal static FirebaseAuthException SemServidor()
            => new FirebaseAuthException("No sign-in server here", AuthErrorReason.Undefined);
    }
}
