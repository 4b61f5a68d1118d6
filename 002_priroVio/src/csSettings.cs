/*
 * Keeps the add-in's options as static fields and stores them in a subsection of the CAD program's
 * global user configuration. Load copies stored values into the fields, and Save writes every
 * field back. Both open the subsection, create it if it is absent, and close it and the global
 * section afterwards. The typed GetSetting and SaveSetting overloads read or write a single key
 * without touching the fields. They only open an existing subsection, so they return the default
 * or report false until Load or Save has created it.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace priroVio
{
    /// <summary>
    /// Every member is static, so the fields form one shared set of options for the whole add-in,
    /// and their initializers are the values kept when nothing is stored yet.
    /// </summary>
    public class csSettings
    {
        public static Boolean bShowPalette = true;
        public static Int32 opt_Precision = 1;
        public static Boolean opt_ForceDotFivePrecision = false;
        public static String liv_LastFolder = "";
        public static String liv_ActiveBlock = "";
        public static String liv_ThousandSep = "";
        public static String liv_DecimalSep = ".";
        /// <summary>
        /// Held, stored and read back as a string rather than a number.
        /// </summary>
        public static String liv_NumDecimals = "0";
        public static Boolean liv_PlusPrefix = true;
        public static Boolean liv_HalfPrec = false;
        public static Boolean liv_AutoAlign = true;
        public static Int32 liv_Units = (Int32)DistanceUnitFormat.Decimal;
        public static Double liv_ScaleFactor = 1.0;


        /// <summary>
        /// Returns true only when every field was read. Each read passes the field's current value
        /// as the default, so a key that is absent leaves that field unchanged.
        /// </summary>
        public static Boolean Load()
        {
            Boolean bRes = true;
            IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
            IConfigurationSection ic = null;
            if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
            {
                ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
            }
            else
            {
                ic = cs.CreateSubsection(ThisPlugin.THISPLUGIN_SECTION);
            }

            // With no subsection nothing is read, and the fields keep their current values.
            if (ic == null)
            {
                return false;
            }

            try
            {
                // The reads run in a fixed order. If a stored value has a different type, its cast
                // throws: the fields before it are already updated and the ones after it keep
                // their old values.
                bShowPalette = (Boolean)ic.ReadProperty("bShowPalette", bShowPalette);
                opt_Precision = (Int32)ic.ReadProperty("opt_Precision", opt_Precision);
                opt_ForceDotFivePrecision = (Boolean)ic.ReadProperty("opt_ForceDotFivePrecision", opt_ForceDotFivePrecision);
                liv_LastFolder = (String)ic.ReadProperty("liv_LastFolder", liv_LastFolder);
                liv_ActiveBlock = (String)ic.ReadProperty("liv_ActiveBlock", liv_ActiveBlock);
                liv_ThousandSep = (String)ic.ReadProperty("liv_ThousandSep", liv_ThousandSep);
                liv_DecimalSep = (String)ic.ReadProperty("liv_DecimalSep", liv_DecimalSep);
                liv_NumDecimals = (String)ic.ReadProperty("liv_NumDecimals", liv_NumDecimals);
                liv_PlusPrefix = (Boolean)ic.ReadProperty("liv_PlusPrefix", liv_PlusPrefix);
                liv_HalfPrec = (Boolean)ic.ReadProperty("liv_HalfPrec", liv_HalfPrec);
                liv_AutoAlign = (Boolean)ic.ReadProperty("liv_AutoAlign", liv_AutoAlign);
                liv_Units = (Int32)ic.ReadProperty("liv_Units", liv_Units);
                liv_ScaleFactor = (Double)ic.ReadProperty("liv_ScaleFactor", liv_ScaleFactor);
            }
            catch
            {
                bRes = false;
            }

            // The closes come after the catch, so both sections are closed whether or not a read
            // failed.
            ic.Close();
            cs.Close();

            return bRes;
        }


        /// <summary>
        /// Writes every field in one pass and creates the subsection if needed, so after a
        /// successful Save every key exists for Load and for the single-key overloads.
        /// </summary>
        public static Boolean Save()
        {
            IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
            IConfigurationSection ic = null;
            
            if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
            {
                ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
            }
            else
            {
                ic = cs.CreateSubsection(ThisPlugin.THISPLUGIN_SECTION);
            }

            if (ic == null)
            {
                return false;
            }

            Boolean bRes = true;
            // A write that throws skips the writes after it and makes the result false; the
            // earlier writes are not undone.
            try
            {
                ic.WriteProperty("bShowPalette", bShowPalette);
                ic.WriteProperty("opt_Precision", opt_Precision);
                ic.WriteProperty("opt_ForceDotFivePrecision", opt_ForceDotFivePrecision);
                ic.WriteProperty("liv_LastFolder", liv_LastFolder);
                ic.WriteProperty("liv_ActiveBlock", liv_ActiveBlock);
                ic.WriteProperty("liv_ThousandSep", liv_ThousandSep);
                ic.WriteProperty("liv_DecimalSep", liv_DecimalSep);
                ic.WriteProperty("liv_NumDecimals", liv_NumDecimals);
                ic.WriteProperty("liv_PlusPrefix", liv_PlusPrefix);
                ic.WriteProperty("liv_HalfPrec", liv_HalfPrec);
                ic.WriteProperty("liv_AutoAlign", liv_AutoAlign);
                ic.WriteProperty("liv_Units", liv_Units);
                ic.WriteProperty("liv_ScaleFactor", liv_ScaleFactor);
            }
            catch 
            {
                bRes = false;
            }

            ic.Close();
            cs.Close();
            
            return bRes;
        }


        /// <summary>
        /// Reads one string key. It returns szDefault when the subsection or key is absent or when
        /// any call throws. For example, a key stored as a Boolean makes the String cast throw, and
        /// szDefault comes back.
        /// </summary>
        public static String GetSetting(String szKey, String szDefault)
        {
            String szRes = szDefault;
            try
            {
                // The value is cast only after both sections are closed, so a cast that throws
                // leaves neither open.
                object oRes = szDefault;
                IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
                if (cs != null)
                {
                    IConfigurationSection ic = null;
                    if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
                    {
                        ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
                    }
                    if (ic != null)
                    {
                        oRes = ic.ReadProperty(szKey, szDefault);
                        ic.Close();
                    }
                    cs.Close();
                }
                szRes = (String)oRes;
            }
            catch { }

            return szRes;
        }

        /// <summary>
        /// Works the same way as the string overload, but casts to Boolean; a value stored under
        /// this key with another type gives bDefault.
        /// </summary>
        public static Boolean GetSetting(String szKey, Boolean bDefault)
        {
            Boolean bRes = bDefault;
            try
            {
                object oRes = bDefault;
                IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
                if (cs != null)
                {
                    IConfigurationSection ic = null;
                    if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
                    {
                        ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
                    }
                    if (ic != null)
                    {
                        oRes = ic.ReadProperty(szKey, bDefault);
                        ic.Close();
                    }
                    cs.Close();
                }
                bRes = (Boolean)oRes;
            }
            catch { }

            return bRes;
        }

        /// <summary>
        /// Works the same way as the string overload. A boxed value unboxes only to its exact type,
        /// so a key stored as an Int32, such as 2, makes the Double cast throw and returns dDefault
        /// rather than 2.0.
        /// </summary>
        public static Double GetSetting(String szKey, Double dDefault)
        {
            Double dRes = dDefault;
            try
            {
                object oRes = dDefault;
                IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
                if (cs != null)
                {
                    IConfigurationSection ic = null;
                    if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
                    {
                        ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
                    }
                    if (ic != null)
                    {
                        oRes = ic.ReadProperty(szKey, dDefault);
                        ic.Close();
                    }
                    cs.Close();
                }
                dRes = (Double)oRes;
            }
            catch { }

            return dRes;
        }
        
        /// <summary>
        /// Returns true only when an existing subsection was opened and the write did not throw.
        /// Before Load or Save has created the subsection, it writes nothing and returns false.
        /// </summary>
        public static Boolean SaveSetting(String szKey, String szValue)
        {
            Boolean bRes = false;
            try
            {
                IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
                if (cs != null)
                {
                    IConfigurationSection ic = null;
                    if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
                    {
                        ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
                    }
                    if (ic != null)
                    {
                        ic.WriteProperty(szKey, szValue);
                        // Set before Close, so a Close that throws afterwards still leaves the
                        // result true.
                        bRes = true;
                        ic.Close();
                    }
                    cs.Close();
                }
            }
            catch { }

            return bRes;
        }

        /// <summary>
        /// Same flow as the string overload, storing a Boolean value.
        /// </summary>
        public static Boolean SaveSetting(String szKey, Boolean bValue)
        {
            Boolean bRes = false;
            try
            {
                IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
                if (cs != null)
                {
                    IConfigurationSection ic = null;
                    if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
                    {
                        ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
                    }
                    if (ic != null)
                    {
                        ic.WriteProperty(szKey, bValue);
                        bRes = true;
                        ic.Close();
                    }
                    cs.Close();
                }
            }
            catch { }

            return bRes;
        }

        /// <summary>
        /// Same flow as the string overload, storing a Double value; read it back with the Double
        /// GetSetting so that the unboxing matches.
        /// </summary>
        public static Boolean SaveSetting(String szKey, Double dValue)
        {
            Boolean bRes = false;
            try
            {
                IConfigurationSection cs = Application.UserConfigurationManager.OpenGlobalSection();
                if (cs != null)
                {
                    IConfigurationSection ic = null;
                    if (cs.ContainsSubsection(ThisPlugin.THISPLUGIN_SECTION))
                    {
                        ic = cs.OpenSubsection(ThisPlugin.THISPLUGIN_SECTION);
                    }
                    if (ic != null)
                    {
                        ic.WriteProperty(szKey, dValue);
                        bRes = true;
                        ic.Close();
                    }
                    cs.Close();
                }
            }
            catch { }

            return bRes;
        }


    }
}
