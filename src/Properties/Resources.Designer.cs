//------------------------------------------------------------------------------
// Strongly typed access to Properties/Resources.resx (blank placeholder art).
//------------------------------------------------------------------------------

namespace Install.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Install.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap hero_bg
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("hero_bg"); }
        }

        internal static global::System.Drawing.Bitmap mycaster_logo
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("mycaster_logo"); }
        }
    }
}
