/*
 * Loads translated bitmaps from a resource assembly kept in a per-language folder next to the
 * entry executable. ResPath joins the entry assembly's folder, the two-letter UI language code and
 * the DLL name. ResAssembly calls Assembly.LoadFrom on that path on every access and falls back to
 * the "en" folder when the file is missing. Each image property goes through ResAssembly, reads
 * one embedded .jpg by its manifest name, and returns a new Bitmap, or null when no such resource
 * exists.
 */
namespace RaltaLia.Instruments.LVStatCom.Resources.Translation
{
    #region uses

    using System.IO;
    using System.Reflection;
    using System.Globalization;
    using System.Drawing;
    using System.Diagnostics;

    #endregion

    /// <summary>
    /// Class that deals with the translation of images.
    /// Currently, the code directly gets the name of the current language.
    /// </summary>
    internal class Images
    {
        #region Member variables

        /// <summary>
        /// Begins with a backslash, so it can be appended directly to the culture code.
        /// </summary>
        static string res = "\\LVStatCom.ExternalRes.dll";
        /// <summary>
        /// Computed once, when the class is first used, and ends with a backslash.
        /// </summary>
        static string entryAssemblyFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + "\\";
        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the current culture.
        /// </summary>
        internal static string Culture
        {
            // Gives only the language, e.g. "fr" for both fr-FR and fr-CA, so regional variants
            // share one folder.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        /// <summary>
        /// Gets the ResPath
        /// </summary>
        internal static string ResPath
        {
            get
            {
                // For a French UI this yields the exe folder, then fr, then
                // LVStatCom.ExternalRes.dll.
                return entryAssemblyFolder + Culture + res;
            }
        }

        /// <summary>
        /// Gets the assembly object representing the assembly of the translation "drop-in" file.
        /// </summary>
        internal static System.Reflection.Assembly ResAssembly
        {
            get
            {
                Assembly assembly = null;
                try
                {
                    // Only FileNotFoundException is handled; any other load failure leaves the
                    // getter and reaches the image property's caller.
                    assembly = Assembly.LoadFrom(ResPath);
                }
                catch (FileNotFoundException e)
                {
                    /// Par défaut, on charge le "en".
                    assembly = Assembly.LoadFrom(entryAssemblyFolder + "en" + "\\" + res);
                    // Runs only if the fallback load succeeded, and records the original failure.
                    Trace.WriteLine("LVStatComImageRes: " + e.ToString());
                }
                return assembly;
            }
        }

        #region Images

        internal static Bitmap StatCom_Voltage
        {
            get
            {
                // Returns null when no resource has exactly this name, and the property then
                // returns null.
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Voltage.jpg");
                // The stream is not closed, because GDI+ needs a stream-based Bitmap's stream open
                // for the bitmap's lifetime.
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Voltage_Controller
        {
            get
            {
                // Each access reloads the assembly and decodes a new Bitmap, so callers get
                // separate instances.
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Voltage_Controller.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Voltage_Facade
        {
            get
            {
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Voltage_Facade.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Voltage_Scada
        {
            get
            {
                // Same pattern; a missing resource gives null rather than an exception.
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Voltage_Scada.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Voltage_Scada_Schematic
        {
            get
            {
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Voltage_Scada_Schematic.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Voltage_Scada_Facade
        {
            get
            {
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Voltage_Scada_Facade.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Var
        {
            get
            {
                // The resource name must match the embedded name exactly, including the .jpg
                // extension.
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Var.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Var_Controller
        {
            get
            {
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Var_Controller.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Var_Facade
        {
            get
            {
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Var_Facade.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Var_Scada
        {
            get
            {
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Var_Scada.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Var_Scada_Schematic
        {
            get
            {
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Var_Scada_Schematic.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }

        internal static Bitmap StatCom_Var_Scada_Facade
        {
            get
            {
                // Like the other properties, this throws if ResAssembly's fallback load also
                // failed.
                Stream str = ResAssembly.GetManifestResourceStream("StatCom_Var_Scada_Facade.jpg");
                if (str != null)
                    return (Bitmap)Bitmap.FromStream(str);
                else
                    return null;
            }
        }
        #endregion

        #endregion
    }
}
