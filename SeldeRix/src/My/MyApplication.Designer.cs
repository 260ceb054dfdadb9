namespace SeldeRix.My
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;

    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.ApplicationServices;
    [CompilerGenerated, GeneratedCode("MyTemplate", "11.0.0.0")]
    internal class MyApplication : ApplicationBase
    {
        private static MyApplication MyApp;
        [DebuggerStepThrough]
        public MyApplication()
        {
        }

        internal static MyApplication Application
        {
            get
            {
                if ((object)MyApp is null)
                {
                    MyApp = new MyApplication();
                }

                return MyApp;
            }
        }
    }
}
