namespace RaldaLio.Properties
{
   internal class Resources
   {
      private static System.Resources.ResourceManager resourceMan;

      internal static System.Resources.ResourceManager ResourceManager
      {
         get
         {
            if (resourceMan == null)
               resourceMan = new System.Resources.ResourceManager("RaldaLio.Properties.Resources", typeof(Resources).Assembly);
            return resourceMan;
         }
      }

      internal static System.Drawing.Bitmap Sync
      {
         get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Sync"); }
      }

      internal static System.Drawing.Bitmap Stop
      {
         get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Stop"); }
      }
   }
}
