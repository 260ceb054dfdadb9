namespace DigitalScaleNet.My {

    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase {
        private static MyApplication MyApp;

        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        public MyApplication() {
        }
        
        internal static MyApplication Application {
            get {
                if ((MyApp == null)) {
                    MyApp = new MyApplication();
                }
                return MyApp;
            }
        }
    }
}
