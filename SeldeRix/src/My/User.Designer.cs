namespace SeldeRix.My
{
    using System.CodeDom.Compiler;
    using System.ComponentModel.Design;
    using System.Runtime.CompilerServices;
    using System.Security.Principal;

    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.ApplicationServices;
    [CompilerGenerated, GeneratedCode("MyTemplate", "11.0.0.0")]
    public static class User
    {
        public static Microsoft.VisualBasic.ApplicationServices.User ThisUser = new Microsoft.VisualBasic.ApplicationServices.User();

        [HelpKeyword("My.User.CurrentPrincipal")]
        public static IPrincipal CurrentPrincipal
        {
            get
            {
                return ThisUser.CurrentPrincipal;
            }
            set
            {
                ThisUser.CurrentPrincipal = value;
            }
        }

        [HelpKeyword("My.User.IsAuthenticated")]
        public static bool IsAuthenticated
        {
            get
            {
                return ThisUser.IsAuthenticated;
            }
        }

        [HelpKeyword("My.User.Name")]
        public static string Name
        {
            get
            {
                return ThisUser.Name;
            }
        }

        [HelpKeyword("My.User.InitializeWithWindowsUser")]
        public static void InitializeWithWindowsUser()
        {
            ThisUser.InitializeWithWindowsUser();
        }

        [HelpKeyword("My.User.IsInRole")]
        public static bool IsInRole(BuiltInRole ThisRole)
        {
            return ThisUser.IsInRole(ThisRole);
        }

        [HelpKeyword("My.User.IsInRole")]
        public static bool IsInRole(string ThisRole)
        {
            return ThisUser.IsInRole(ThisRole);
        }
    }
}
