namespace My
{
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.3.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)(object)global::System.Configuration.ApplicationSettingsBase.Synchronized((global::System.Configuration.ApplicationSettingsBase)(object)new Settings());

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}
	}
}
