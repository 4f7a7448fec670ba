// Stand-in for the maker's RaltaLia.Localization library (UI language and translation resources)
// and for the data-table records of RaltaLia.Windows.GuiComponents.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

using RaltaLia.Windows.Forms;

namespace RaltaLia.Localization
{
    public interface ITranslatableContainer
    {
        ResourceManager GetRessMgr();
    }

    public static class LVLanguage
    {
        private delegate void TranslateHandler(LVForm form, CultureInfo culture);

        private const string TranslationResourceSuffix = "Resources.Translation.Strings.resources";

        private static Hashtable languagePropertyProviderHashtable = Hashtable.Synchronized(new Hashtable());
        private static Hashtable resourceManagers = new Hashtable();
        private static string language = "en";

        // container (form) -> its LVLanguagePropertyProvider
        public static Hashtable LanguagePropertyProviderHashtable
        {
            get { return LVLanguage.languagePropertyProviderHashtable; }
        }

        public static string GetLanguage()
        {
            return LVLanguage.language;
        }

        // Sets the UI culture and translates every registered form.
        public static void SetLanguage(string language)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture(language);
            Thread.CurrentThread.CurrentUICulture = culture;
            LVLanguage.language = language;

            ArrayList containers;
            lock (LVLanguage.languagePropertyProviderHashtable.SyncRoot)
            {
                containers = new ArrayList(LVLanguage.languagePropertyProviderHashtable.Keys);
            }
            foreach (object container in containers)
            {
                LVForm form = container as LVForm;
                if (form == null)
                {
                    continue;
                }
                if (form.IsDisposed)
                {
                    LVLanguage.languagePropertyProviderHashtable.Remove(form);
                    continue;
                }
                if (form.InvokeRequired)
                {
                    form.Invoke(new TranslateHandler(LVLanguage.Translate), new object[] { form, culture });
                }
                else
                {
                    LVLanguage.Translate(form, culture);
                }
            }
        }

        private static void Translate(LVForm form, CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
            form.OnTranslate(null, EventArgs.Empty);
        }

        // The ResourceManager of the assembly's "...Resources.Translation.Strings" resources (null when none).
        public static ResourceManager GetTranslateResManager(Assembly assembly)
        {
            lock (LVLanguage.resourceManagers)
            {
                ResourceManager rm = (ResourceManager)LVLanguage.resourceManagers[assembly];
                if (rm == null)
                {
                    foreach (string name in assembly.GetManifestResourceNames())
                    {
                        if (name.EndsWith(TranslationResourceSuffix, StringComparison.Ordinal))
                        {
                            rm = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
                            LVLanguage.resourceManagers[assembly] = rm;
                            break;
                        }
                    }
                }
                return rm;
            }
        }
    }
}

namespace RaltaLia.Windows.GuiComponents
{
    // A data-table column: instrument, column name, unit and number format.
    [Serializable]
    public class LVRecordSetting
    {
        private string instrument;
        private string name;
        private string unit;
        private string format;

        public LVRecordSetting()
        {
        }

        public LVRecordSetting(string instrument, string name, string unit, string format)
        {
            this.instrument = instrument;
            this.name = name;
            this.unit = unit;
            this.format = format;
        }

        public string Instrument
        {
            get { return this.instrument; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string Unit
        {
            get { return this.unit; }
        }

        public string Format
        {
            get { return this.format; }
        }
    }

    // A data-table value of a column.
    [Serializable]
    public class LVRecordData
    {
        private string instrument;
        private string name;
        private float value;

        public LVRecordData()
        {
        }

        public LVRecordData(string instrument, string name, float value)
        {
            this.instrument = instrument;
            this.name = name;
            this.value = value;
        }

        public string Instrument
        {
            get { return this.instrument; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public float Value
        {
            get { return this.value; }
        }
    }
}
