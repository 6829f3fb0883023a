// Replaces the maker's Torrimex.Navsuite.Common library (settings helper and enumerations): the
// settings come from the executable's appSettings.
using System;
using System.Configuration;

namespace Torrimex.Navsuite.Common
{
    public enum ProductCode
    {
        None,
        NAVASSIST1
    }

    /// <summary>
    /// The settings are read from appSettings once; a caller may set them afterwards.
    /// </summary>
    public static class AppSettingsHelper
    {
        private static string _ChartManagerPath = ConfigurationManager.AppSettings["ChartManagerPath"];
        private static ProductCode _Product = ReadProduct();

        public static string ChartManagerPath
        {
            get { return _ChartManagerPath; }
            set { _ChartManagerPath = value; }
        }

        public static ProductCode Product
        {
            get { return _Product; }
            set { _Product = value; }
        }

        private static ProductCode ReadProduct()
        {
            string product = ConfigurationManager.AppSettings["Product"];
            return string.IsNullOrEmpty(product) ? ProductCode.None : (ProductCode)Enum.Parse(typeof(ProductCode), product, true);
        }
    }
}

namespace Torrimex.Navsuite.Common.Enumerations
{
    /// <summary>
    /// The names are translation keys (name + "Unavailable").
    /// </summary>
    public enum ApplicationType
    {
        Chart,
        Video,
        VideoCapture
    }

    public enum AppManagementEvent
    {
        Launch
    }
}
