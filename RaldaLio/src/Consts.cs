namespace RaldaLio
{
    public class Consts
    {
        /// <summary>
        /// The app config, beside the program: loaded at the start, saved by the login setup.
        /// </summary>
        public const string AppConfigFile = "configurator2.config";
    }
}
