// Stand-in for AutoCAD: drawings on disk in a plain text format of the stand-in's own (not DWG).
// One item a line; a line that starts with ';' is a comment:
//   BLOCK <name> ... END          a block definition; the ATTDEF lines up to END are its attributes
//   ATTDEF <x> <y> <tag> [text]    an attribute definition (outside a BLOCK: in model space)
//   INSERT <handle> <x> <y> <name> a block reference in model space; its handle is hexadecimal
//   ATTRIB <tag> [text]            an attribute of the INSERT above it
//   DICTIONARY <key> ... END       a dictionary in the named objects dictionary
//   XRECORD <key>                  an Xrecord in the DICTIONARY around it (else in the named objects dictionary)
//   VALUE <code> [text]            a value of the XRECORD above it; code 5 is a handle, the others text
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal static class DwgFile
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Read(Database db, string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            // Handles named in the file are kept; every other object is numbered after the highest.
            foreach (string line in lines)
            {
                string[] f = Split(line, 5);
                if (f[0] == "INSERT")
                    db.m_nextHandle = Math.Max(db.m_nextHandle, Hex(f[1]) + 1);
            }
            BlockTableRecord block = null;
            DBDictionary dict = null;
            BlockReference insert = null;
            Xrecord xrec = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string[] f = Split(lines[n], 2);
                try
                {
                    switch (f[0])
                    {
                        case "":
                            break;
                        case "BLOCK":
                            block = new BlockTableRecord { Name = f[1] };
                            db.BlockTable.Add(block);
                            break;
                        case "ATTDEF":
                            f = Split(lines[n], 5);
                            (block ?? db.ModelSpace).AppendEntity(new AttributeDefinition { Position = new Point3d(Num(f[1]), Num(f[2]), 0), Tag = f[3], TextString = f[4] });
                            break;
                        case "INSERT":
                            f = Split(lines[n], 5);
                            long handle = Hex(f[1]);
                            if (db.Find(handle) != null)
                                throw new InvalidDataException("handle " + f[1] + " is used twice");
                            BlockTable bt = db.BlockTable;
                            if (!bt.Has(f[4]))
                                throw new InvalidDataException("no block " + f[4]);
                            insert = new BlockReference(new Point3d(Num(f[2]), Num(f[3]), 0), bt[f[4]]);
                            insert.m_handle = handle;
                            db.ModelSpace.AppendEntity(insert);
                            break;
                        case "ATTRIB":
                            f = Split(lines[n], 3);
                            db.AddAttribute(insert, f[1], f[2]);
                            break;
                        case "DICTIONARY":
                            dict = new DBDictionary();
                            db.NamedObjects.SetAt(f[1], dict);
                            break;
                        case "XRECORD":
                            xrec = new Xrecord { Data = new ResultBuffer() };
                            (dict ?? db.NamedObjects).SetAt(f[1], xrec);
                            break;
                        case "VALUE":
                            f = Split(lines[n], 3);
                            int code = int.Parse(f[1], Inv);
                            xrec.Data.Add(new TypedValue(code, code == 5 ? (object)new Handle(Hex(f[2])) : f[2]));
                            break;
                        case "END":
                            block = null;
                            dict = null;
                            break;
                        default:
                            if (!f[0].StartsWith(";"))
                                throw new InvalidDataException("unknown item " + f[0]);
                            break;
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is NullReferenceException || ex is InvalidDataException)
                {
                    throw new InvalidDataException(fileName + " line " + (n + 1) + ": " + ex.Message);
                }
            }
        }

        public static void Write(Database db, string fileName)
        {
            StringBuilder sb = new StringBuilder("; AutoCAD stand-in drawing\n");
            foreach (ObjectId id in db.BlockTable)
            {
                BlockTableRecord btr = (BlockTableRecord)id.GetObject();
                if (btr.Name == BlockTableRecord.ModelSpace)
                    continue;
                sb.Append("BLOCK ").Append(btr.Name).Append('\n');
                WriteEntities(sb, btr);
                sb.Append("END\n");
            }
            WriteEntities(sb, db.ModelSpace);
            foreach (KeyValuePair<string, ObjectId> entry in db.NamedObjects.m_entries)
            {
                DBDictionary dict = entry.Value.GetObject() as DBDictionary;
                if (dict == null)
                {
                    WriteXrecord(sb, entry.Key, entry.Value);
                    continue;
                }
                sb.Append("DICTIONARY ").Append(entry.Key).Append('\n');
                foreach (KeyValuePair<string, ObjectId> item in dict.m_entries)
                    WriteXrecord(sb, item.Key, item.Value);
                sb.Append("END\n");
            }
            File.WriteAllText(fileName, sb.ToString());
        }

        static void WriteEntities(StringBuilder sb, BlockTableRecord btr)
        {
            foreach (ObjectId id in btr)
            {
                AttributeDefinition def = id.GetObject() as AttributeDefinition;
                BlockReference br = id.GetObject() as BlockReference;
                if (def != null)
                    sb.AppendFormat(Inv, "ATTDEF {0:R} {1:R} {2} {3}\n", def.Position.X, def.Position.Y, def.Tag, def.TextString);
                else if (br != null)
                {
                    sb.AppendFormat(Inv, "INSERT {0} {1:R} {2:R} {3}\n", br.Handle, br.Position.X, br.Position.Y, br.Name);
                    foreach (ObjectId attId in br.AttributeCollection)
                    {
                        AttributeReference ar = (AttributeReference)attId.GetObject();
                        sb.Append("ATTRIB ").Append(ar.Tag).Append(' ').Append(ar.TextString).Append('\n');
                    }
                }
            }
        }

        static void WriteXrecord(StringBuilder sb, string key, ObjectId id)
        {
            Xrecord xrec = id.GetObject() as Xrecord;
            if (xrec == null)
                return;
            sb.Append("XRECORD ").Append(key).Append('\n');
            foreach (TypedValue tv in xrec.Data.AsArray())
                sb.AppendFormat(Inv, "VALUE {0} {1}\n", tv.TypeCode, tv.Value);
        }

        // The first count-1 fields split at blanks, the last takes the rest of the line ("" when missing).
        static string[] Split(string line, int count)
        {
            string[] parts = line.Trim().Split(new[] { ' ', '\t' }, count, StringSplitOptions.RemoveEmptyEntries);
            string[] f = new string[count];
            for (int i = 0; i < count; i++)
                f[i] = i < parts.Length ? parts[i] : "";
            f[0] = f[0].ToUpperInvariant();
            return f;
        }
        static double Num(string text) { return double.Parse(text, NumberStyles.Float, Inv); }
        static long Hex(string text) { return long.Parse(text, NumberStyles.HexNumber, Inv); }
    }
}
