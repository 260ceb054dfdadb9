using System.Reflection;
using System.Runtime.CompilerServices;

// Application.CompanyName and ProductName name the program-data folder and the titles.
[assembly: AssemblyCompany("Fennerix")]
[assembly: AssemblyProduct("FenneRix")]
[assembly: InternalsVisibleTo("Tests")]
