using System;

namespace BuildPaper_PA1.Properties
{
    /// <summary>
    /// The service addresses come from the host program's config (applicationSettings section
    /// BuildPaper_PA1.Properties.Settings) or their defaults; when the environment variable
    /// BUILDPAPER_SERVER is set (e.g. http://127.0.0.1:18765/), every address is that one instead.
    /// </summary>
    internal sealed partial class Settings
    {
        public override object this[string propertyName]
        {
            get
            {
                string server = Environment.GetEnvironmentVariable("BUILDPAPER_SERVER");
                if (!string.IsNullOrEmpty(server))
                    return server.EndsWith("/") ? server : server + "/";
                return base[propertyName];
            }
            set { base[propertyName] = value; }
        }
    }
}
