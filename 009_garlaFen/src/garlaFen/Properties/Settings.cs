using System.Configuration;

namespace garlaFen.Properties
{
	/// <summary>
	/// Application settings of garlaFen; |DataDirectory| is the folder the host names for its data.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.ConnectionString)]
		[DefaultSettingValue("Data Source=|DataDirectory|RoomsReport.db;Version=3;")]
		public string RoomsReportConnectionString
		{
			get { return (string)this["RoomsReportConnectionString"]; }
		}
	}
}
