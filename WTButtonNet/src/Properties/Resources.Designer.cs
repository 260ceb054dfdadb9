namespace WTButtonNet.Properties
{
    /// <summary>Resources of the button (Properties/Resources.resx).</summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("WTButtonNet.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap zerar1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("zerar1"); }
        }
    }
}
