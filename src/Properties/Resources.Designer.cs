namespace Pelmeto.Properties
{
    /// <summary>
    /// Zasoby programu: ikony okien (puste) i komunikaty Sfery (zestaw danych XML tabeli Sfera_Bledy).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Pelmeto.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon dodaj
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("dodaj"); }
        }

        internal static global::System.Drawing.Icon edytuj
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("edytuj"); }
        }

        internal static global::System.Drawing.Icon powiel
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("powiel"); }
        }

        internal static string SferaBledy
        {
            get { return ResourceManager.GetString("SferaBledy"); }
        }
    }
}
