/*
 * Loads JPEG images embedded in a satellite resource assembly chosen by the current UI language.
 * ResPath is built from the entry assembly's directory, the two-letter language code and the DLL
 * name. ResAssembly loads that file and falls back to the "en" folder when the file is missing.
 * Each image property goes through ResAssembly again, reads one named manifest resource and
 * returns a new Bitmap, or null when the assembly has no resource of that name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;

using RaltaLia;


namespace RaltaLia.Instruments.LVSvc.Resources.Translation
{
    class Images
    {
        internal static String Culture
        {
            // Returns the two-letter ISO 639-1 code, for example "fr" for any French UI culture,
            // so regional variants share one folder.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        /// <summary>
        /// The name begins with a separator, so with entry directory D and culture fr, ResPath
        /// becomes D, a separator, fr, then a separator and LVSvc.ExternalRes.dll.
        /// </summary>
        private static string res = Path.DirectorySeparatorChar + "LVSvc.ExternalRes.dll";
        /// <summary>
        /// Evaluated once when the type is first used, so the directory is fixed for the life of
        /// the process while Culture is read again on every access.
        /// </summary>
        private static string entryAssemblyName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + Path.DirectorySeparatorChar;
        internal static String ResPath
        {
            get { return entryAssemblyName + Culture + res; }
        }
        internal static Assembly ResAssembly
        {
            get
            {
                try
                {
                    // Called again on every image access and on every change of UI culture.
                    return Assembly.LoadFrom(ResPath);
                }
                catch (FileNotFoundException fnfe)
                {
                    // Only FileNotFoundException leads here, so other load errors propagate to the
                    // caller. If the English assembly is also missing, this call throws and
                    // nothing is traced.
                    Assembly a = Assembly.LoadFrom(entryAssemblyName + "en" + Path.DirectorySeparatorChar + res);
                    // The trace records the original missing-file exception only after the
                    // fallback has loaded.
                    Trace.WriteLine("LVSvcImageRes: " + fnfe.ToString());
                    return a;
                }
            }
        }


        #region Images
        /// <summary>
        /// Each access returns a new Bitmap, so callers own it and should dispose it. The stream is
        /// left open, which GDI+ requires for as long as an image created from a stream is in use.
        /// </summary>
        internal static Bitmap SVC_Manual
        {
            get
            {
                // The lookup uses the exact manifest name with no namespace prefix, and
                // GetManifestResourceStream returns null when no resource matches.
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Manual.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Manual_Facade
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Manual_Facade.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        /// <summary>
        /// Follows the same load pattern as SVC_Manual, so a missing resource yields null instead
        /// of an exception.
        /// </summary>
        internal static Bitmap SVC_Voltage
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Voltage.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Voltage_Facade
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Voltage_Facade.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Voltage_Controller
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Voltage_Controller.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        /// <summary>
        /// Uses the same pattern; each property reads its own resource name and shares no cached
        /// image with the others.
        /// </summary>
        internal static Bitmap SVC_Voltage_Scada
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Voltage_Scada.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Voltage_Scada_Schematic
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Voltage_Scada_Schematic.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Voltage_Scada_Facade
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Voltage_Scada_Facade.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Reactive_Power
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Reactive_Power.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Reactive_Power_Facade
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Reactive_Power_Facade.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Reactive_Power_Controller
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Reactive_Power_Controller.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        /// <summary>
        /// Uses the same pattern, so each access loads the resource again and returns a separate
        /// Bitmap.
        /// </summary>
        internal static Bitmap SVC_Reactive_Power_Scada
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Reactive_Power_Scada.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Reactive_Power_Scada_Schematic
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Reactive_Power_Scada_Schematic.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        internal static Bitmap SVC_Reactive_Power_Scada_Facade
        {
            get
            {
                Stream stream = ResAssembly.GetManifestResourceStream("SVC_Reactive_Power_Scada_Facade.jpg");
                if (stream != null)
                    return (Bitmap)Bitmap.FromStream(stream);
                else
                    return null;
            }
        }
        #endregion
    }
}
