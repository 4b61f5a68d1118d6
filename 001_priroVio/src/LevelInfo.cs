/*
 * Stores per-block elevation label settings in the drawing database and formats elevation values
 * with them. csLevelInfo holds the format options, which default to csSettings values. It saves
 * them as a pipe-separated string with t/f flags and turns a number into label text. csDictionary
 * keeps one Xrecord per key inside the "PRITEVEL_DB" entry of the named objects dictionary. Each
 * record holds, in this order, a reference handle, the property string, a path and the block name.
 * Set and Delete open and commit their own transaction, while the readers work inside the caller's
 * transaction and create nothing.
 */
using System;
using System.Collections.Generic;

using System.Globalization;
using System.Linq;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace priroVio
{
    public class csLevelInfo
    {
        public string       m_blk_name       = "";
        public string       m_full_path      = "";
        /// <summary>
        /// Object whose handle is saved as the first value of the Xrecord; readers set it to
        /// ObjectId.Null when the handle can't be resolved.
        /// </summary>
        public ObjectId     m_ref_id         = ObjectId.Null;

        /// <summary>
        /// These defaults apply to every new instance until SetProperties overrides them with
        /// stored values.
        /// </summary>
        public string       m_DecimalSep     = csSettings.liv_DecimalSep;
        public string       m_ThousandSep    = csSettings.liv_ThousandSep;
        public int          m_NumDec         = csTools.ToInt(csSettings.liv_NumDecimals);
        public bool         m_PlusPrefix     = csSettings.liv_PlusPrefix;
        public bool         m_HalfPrec       = csSettings.liv_HalfPrec;
        public bool         m_AutoAlign      = csSettings.liv_AutoAlign;
        public double       m_ScaleFactor    = csSettings.liv_ScaleFactor;

        /// <summary>
        /// Holds a DistanceUnitFormat value as an int; only Decimal uses the custom formatting in
        /// FormatQuota, and any other value goes to Converter.DistanceToString.
        /// </summary>
        public int          m_Units          = csSettings.liv_Units;

        public csLevelInfo()
        {

        }

        /// <summary>
        /// Reads fields by position in the order GetProperties writes them, so a shorter string
        /// updates only its leading fields and the rest keep their current values. A flag is true
        /// only when its field is exactly "t"; "T" or "true" read as false.
        /// </summary>
        public void SetProperties(string szProperties)
        {
            // An empty input still splits into one empty element, so it sets m_DecimalSep to ""
            // and changes nothing else.
            string [] props = szProperties.Split(new char[] { '|' });

            if (props.Length > 0)
                m_DecimalSep    = props[0];
            if (props.Length > 1)
                m_ThousandSep   = props[1];
            if (props.Length > 2)
                m_NumDec        = csTools.ToInt(props[2]);
            if (props.Length > 3)
                m_PlusPrefix    = props[3] == "t";
            if (props.Length > 4)
                m_HalfPrec      = props[4] == "t";
            if (props.Length > 5)
                m_AutoAlign     = props[5] == "t";
            if (props.Length > 6)
                m_ScaleFactor   = csTools.ToDouble(props[6]);
            if (props.Length > 7)
                m_Units         = csTools.ToInt(props[7]);
        }

        /// <summary>
        /// Produces the eight-field string that SetProperties reads back; the numbers are written
        /// with string.Format in the current culture.
        /// </summary>
        public string GetProperties()
        {
            return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}",
                m_DecimalSep,
                m_ThousandSep,
                m_NumDec,
                m_PlusPrefix    ? "t" : "f",
                m_HalfPrec      ? "t" : "f",
                m_AutoAlign     ? "t" : "f",
                m_ScaleFactor,
                m_Units);
        }

        /// <summary>
        /// Builds a short summary by formatting 1000 and appending the active options. With Decimal
        /// units, 2 decimals, "'" as thousand separator, "." as decimal separator and the plus
        /// prefix on, the result is "+1'000.00", followed by "; 0/5", "; Align" or "; 2x" when
        /// those options apply.
        /// </summary>
        public string GetDescription()
        {
            string szOut = FormatQuota(1000);
            
            if (m_HalfPrec)
                szOut += "; 0/5"; 
            if (m_AutoAlign)
                szOut += "; Align"; 
            if (m_ScaleFactor != 1.0)
                szOut += "; " + m_ScaleFactor.ToString() + "x";

            return szOut;
        }

        /// <summary>
        /// In Decimal units the value is rounded first and then formatted with a .NET custom
        /// pattern in the current culture. The culture's separators are then swapped for the
        /// configured ones, which keeps the output independent of the machine's regional settings.
        /// </summary>
        public string FormatQuota(double delta)
        {
            string szOut = "";
            
            if (m_Units == (int) DistanceUnitFormat.Decimal)
            { 
                delta = csTools.Round(delta, m_NumDec, m_HalfPrec);

                // A group pattern is used only when a thousand separator is configured; otherwise
                // digits are not grouped at all.
                string szThousand = m_ThousandSep.Length > 0 ? "#,##0" : "0";
                string szDecimals = "";
                if (m_NumDec>0)
                {
                    // Zero padding is capped at 12 digits, so m_NumDec above 12 formats 12
                    // decimals; zero or a negative value gives an integer pattern.
                    szDecimals = "000000000000".Substring(0, m_NumDec < 12 ? m_NumDec : 12);
                    szThousand += "." + szDecimals;
                }

                // With "#,##0.00" and an en-US culture, 1000 becomes "1,000.00", and the next
                // steps split it at the "." at index 5.
                string szDelta = delta.ToString(szThousand);

                string szDeltaInt = "";
                string szDeltaDec = "";

	            int nDecSeparatorPos = szDelta.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
	            // No decimal separator means the whole text is the integer part.
	            if (nDecSeparatorPos==-1)
                    nDecSeparatorPos=szDelta.Length;
	            // Group separators are replaced only in the integer part: "1,000" with
	            // m_ThousandSep "'" becomes "1'000".
	            szDeltaInt = szDelta.Substring(0,nDecSeparatorPos).Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, m_ThousandSep);
	            // The decimal part is added only when at least one digit follows the separator, so
	            // an integer pattern adds no trailing separator.
	            if (szDelta.Length - nDecSeparatorPos > 1)
                    szDeltaDec = m_DecimalSep + szDelta.Substring(nDecSeparatorPos+1);
	
                szOut = szDeltaInt + szDeltaDec;				
            }
            else
                szOut = Autodesk.AutoCAD.Runtime.Converter.DistanceToString(
                    delta,
                    (DistanceUnitFormat) m_Units,
                    m_NumDec);

            // In the Decimal branch delta has already been rounded, so this test sees the rounded
            // value; zero and negatives never get a "+", and the StartsWith check keeps a second
            // "+" from being added.
            if (m_PlusPrefix)
            {
                if (delta>0 && !szOut.StartsWith("+"))
                    szOut = "+" + szOut;
            }

            return szOut;
        }
    }

    public class csDictionary
    {
        /// <summary>
        /// Key of the sub-dictionary in the named objects dictionary that holds every record.
        /// </summary>
        const string szMainDB = "PRITEVEL_DB";

        /// <summary>
        /// Checks only that the sub-dictionary exists, not any record in it; the transaction is
        /// read-only and is disposed without a commit.
        /// </summary>
        public static bool IsPresent(Document doc)
        {
            if (doc == null)
                return false;

            bool bOut = false;

            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                DBDictionary dbMain = (DBDictionary)tr.GetObject(doc.Database.NamedObjectsDictionaryId, OpenMode.ForRead);
                bOut = dbMain.Contains(szMainDB);
            }

            return bOut;
        }

        /// <summary>
        /// Writes a new Xrecord under szKey and creates the sub-dictionary if needed. If anything
        /// throws, the error is printed, the transaction is disposed uncommitted and the result is
        /// false.
        /// </summary>
        public static bool Set(Document doc, string szKey, csLevelInfo cli)
        {
            bool bOut = false;

            if (doc == null)
                return false;

            Database dwg = doc.Database;

            using (Transaction tr = dwg.TransactionManager.StartTransaction())
            {
                try
                {
                    DBDictionary dbMain = _get_db(dwg, tr, true);
                    
                    Xrecord oXrec = new Xrecord();
                    // The Xrecord is added to the database directly, so it already has an id when
                    // SetAt links it under the key.
                    dwg.AddDBObject(oXrec);

                    tr.AddNewlyCreatedDBObject(oXrec, true);

                    // Code 5 stores the handle and code 1 stores text; index 0 through 3 is the
                    // layout the readers below rely on.
                    oXrec.Data = new ResultBuffer(
                        new TypedValue[] { 
                            new TypedValue(5, cli.m_ref_id.Handle), 
                            new TypedValue(1, cli.GetProperties()),
                            new TypedValue(1, cli.m_full_path),
                            new TypedValue(1, cli.m_blk_name) 
                    });

                    // If the key already exists, SetAt points it at this new Xrecord.
                    dbMain.SetAt(szKey, oXrec);

                    tr.Commit();

                    bOut = true;
                }
                catch(System.Exception eMsg)
                {
                    doc.Editor.WriteMessage("\n*** [csDictionary.Set] unexpected error: " + eMsg.Message  + " ***");
                }
            }

            return bOut; 
        }

        /// <summary>
        /// Opens the named objects dictionary for write even when called by readers, so the
        /// caller's transaction must allow write opens. Returns null when the sub-dictionary is
        /// absent and bCreateIfNotPresent is false.
        /// </summary>
        static DBDictionary _get_db(Database dwg, Transaction tr, bool bCreateIfNotPresent)
        {
            DBDictionary dbMain = (DBDictionary) tr.GetObject(dwg.NamedObjectsDictionaryId, OpenMode.ForWrite);

            DBDictionary dbDict = null;

            if (dbMain.Contains(szMainDB))
                dbDict = (DBDictionary)tr.GetObject((ObjectId) dbMain[szMainDB], OpenMode.ForWrite);
            else
            { 
                if (bCreateIfNotPresent)
                {
                    dbDict = new DBDictionary();

                    // The new dictionary enters the database through its owner before the
                    // transaction is told about it.
                    dbMain.SetAt(szMainDB, dbDict);

                    tr.AddNewlyCreatedDBObject(dbDict, true);
                }
            }

            return dbDict;
        }

        /// <summary>
        /// Returns true only when the key existed. The commit runs either way, so a call on a
        /// drawing without the sub-dictionary leaves an empty one behind.
        /// </summary>
        public static bool Delete(Document doc, string szKey)
        {
            bool bOut = false;

            if (doc == null)
                return false;

            Database dwg = doc.Database;

            using (Transaction tr = dwg.TransactionManager.StartTransaction())
            {
                try
                {
                    DBDictionary dbDict = _get_db(dwg, tr, true);

                    if (dbDict.Contains(szKey))
                    {
                        dbDict.Remove(szKey);
                        bOut = true;
                    }
                    
                    tr.Commit();
                }
                catch(System.Exception eMsg)
                {
                    doc.Editor.WriteMessage("\n*** [csDictionary.Set] unexpected error: " + eMsg.Message  + " ***");
                }
            }

            return bOut;    
        }

        /// <summary>
        /// Resolves the stored handle to an ObjectId without creating one. Any failure, such as a
        /// missing dictionary or key, empty data or an unknown handle, yields ObjectId.Null.
        /// </summary>
        public static ObjectId GetObjectId(Document doc, Transaction tr, string szKey)
        {
            ObjectId  oidOut = ObjectId.Null;

            if (doc == null)
                return oidOut;

            Database dwg = doc.Database;

            try
            {
                DBDictionary dbDict = _get_db(dwg, tr, false);

                if (dbDict!=null && dbDict.Contains(szKey))
                {
                    Xrecord oXrec = (Xrecord) tr.GetObject((ObjectId) dbDict[szKey], OpenMode.ForRead);

                    TypedValue [] oTV = oXrec.Data.AsArray();

                    // hope this is enough...
                    long lHandle = Convert.ToInt64(oTV[0].Value.ToString(), 16);
                    Handle oDocReferenceHandle = new Handle(lHandle);

                    oidOut = dwg.GetObjectId(false, oDocReferenceHandle, 0);
                }
            }
            catch
            {
                oidOut = ObjectId.Null;
            }


            return oidOut;
        }

        /// <summary>
        /// Looks up "pritevel_" plus the upper-cased block name, so "Quota" is read from
        /// "pritevel_QUOTA". A missing record gives a default instance carrying szBlk. A bad handle
        /// only nulls m_ref_id, but any other exception returns null.
        /// </summary>
        public static csLevelInfo GetLevelInfo(Document doc, Transaction tr, string szBlk)
        {
            csLevelInfo oReturn = new csLevelInfo();
            oReturn.m_blk_name = szBlk;

            string szKey = "pritevel_" + szBlk.ToUpperInvariant();

            if (doc == null)
                return oReturn;

            Database dwg = doc.Database;

            try
            {
                DBDictionary dbDict = _get_db(dwg, tr, false);

                if (dbDict != null && dbDict.Contains(szKey))
                {
                    Xrecord oXrec = (Xrecord)tr.GetObject((ObjectId)dbDict[szKey], OpenMode.ForRead);

                    TypedValue[] oTV = oXrec.Data.AsArray();

                    if (oTV.Length>0)
                    {
                        // hope this is enough...
                        long lHandle = Convert.ToInt64(oTV[0].Value.ToString(), 16);
                        Handle oDocReferenceHandle = new Handle(lHandle);

                        try
                        {
                            oReturn.m_ref_id = dwg.GetObjectId(false, oDocReferenceHandle, 0);
                        }
                        catch
                        {
                            oReturn.m_ref_id = ObjectId.Null;
                        }

                        if (oTV.Length>1)
                            oReturn.SetProperties(oTV[1].Value.ToString());

                        if (oTV.Length>2)
                            oReturn.m_full_path = oTV[2].Value.ToString();

                        if (oTV.Length>3)
                            oReturn.m_blk_name = oTV[3].Value.ToString();
                    }
                }
            }
            catch
            {
                oReturn = null;
            }

            return oReturn;         
        }

        /// <summary>
        /// Collects every record whose key starts with szKeyRoot and drops records whose block is
        /// no longer in the block table. Returns null only when doc is null. Because exceptions are
        /// swallowed, the list may stop partway.
        /// </summary>
        public static List<csLevelInfo> GetLevelInfoList(Document doc, Transaction tr, string szKeyRoot)
        {
            if (doc == null)
                return null;

            Database dwg = doc.Database;

            List<csLevelInfo> oReturn = new List<csLevelInfo>();

            try
            {
                DBDictionary dbDict = _get_db(dwg, tr, false);

                if (dbDict != null)
                {
                    BlockTable oBT = tr.GetObject(dwg.BlockTableId, OpenMode.ForRead) as BlockTable;

                    List<string> orphansItems = new List<string>();   // this contains info about already deleted blocks

                    foreach (DBDictionaryEntry oDictEntry in dbDict)
                    {
                        // StartsWith is case-sensitive, and the block name is taken as everything
                        // after "pritevel_", so szKeyRoot should begin with that prefix.
                        if (!oDictEntry.Key.StartsWith(szKeyRoot))
                            continue;

                        csLevelInfo cli = new csLevelInfo();
                        // The block name for the existence check is the key text after
                        // "pritevel_".
                        cli.m_blk_name = oDictEntry.Key.Substring("pritevel_".Length);

                        if (!oBT.Has(cli.m_blk_name))
                        {
                            // Orphan keys are removed after the loop, so the dictionary isn't
                            // changed while the foreach is still enumerating it.
                            orphansItems.Add(oDictEntry.Key);
                            continue;
                        }

                        Xrecord oXrec = (Xrecord) tr.GetObject(oDictEntry.m_value, OpenMode.ForRead);

                        TypedValue[] oTV = oXrec.Data.AsArray();

                        // Records with no data are neither returned nor removed.
                        if (oTV.Length>0)
                        {
                            // hope this is enough...
                            long lHandle = Convert.ToInt64(oTV[0].Value.ToString(), 16);
                            Handle oDocReferenceHandle = new Handle(lHandle);

                            if (oTV.Length>1)
                                cli.SetProperties(oTV[1].Value.ToString());

                            if (oTV.Length>2)
                                cli.m_full_path = oTV[2].Value.ToString();
                            
                            // The stored block name replaces the name taken from the key.
                            if (oTV.Length>3)
                                cli.m_blk_name = oTV[3].Value.ToString();

                            try
                            {
                                cli.m_ref_id = dwg.GetObjectId(false, oDocReferenceHandle, 0);
                            }
                            catch
                            {
                                cli.m_ref_id = ObjectId.Null;
                            }

                            oReturn.Add(cli);
                        }
                    }

                    // These removals belong to the caller's transaction and last only if the
                    // caller commits it.
                    if (orphansItems.Count>0)
                    {
                        foreach(string szOrphan in orphansItems)
                            dbDict.Remove(szOrphan);
                    }
                }
            }
            catch
            {
            }

            return oReturn;
        }
    }
}
