/*
 * Parses a text table of operator prefixes and area codes into static arrays and answers whether a
 * phone number belongs to an operator. LoadData must run first: lines containing " - " fill
 * AreaCode, and "Name:prefixes" lines fill AllOp. FromName and IsPrefixMember then read those
 * arrays. An operator whose prefix field contains KodeArea is matched against the shared area-code
 * list instead of its own prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace RenreTix
{
    class CellOp
    {
        /// <summary>
        /// Null until LoadData runs; until then FromName returns null for every lookup.
        /// </summary>
        internal static CellOp[] AllOp;
        private static string[] AreaCode;      

        internal string Name;            
        internal string OpPrefix;          
        internal string[] Prefix;         
        private bool m_explicit;

        /// <summary>
        /// Expects "Name: a,b,c". For "X: 0811, 0812", Name is "X" and Prefix is ["0811", " 0812"];
        /// the entries are left untrimmed here and trimmed in IsPrefixMember. Text after a second
        /// colon is dropped, and an empty prefix field leaves Prefix null.
        /// </summary>
        internal CellOp(string opPrefix)
        {
            this.OpPrefix = opPrefix;
            String[] names = opPrefix.Split(':');
            this.Name = names[0].Trim();
            String prefVal = names[1].Trim();
            if (!String.IsNullOrEmpty(prefVal))
            {
                if (prefVal.IndexOf("KodeArea") >= 0)
                {
                    this.m_explicit = true;
                }
                else
                {
                    this.Prefix = prefVal.Split(',');
                }
            }
        }

        internal static CellOp FromName(String opPrefix)
        {
            CellOp[] ops = CellOp.AllOp;
            if (ops != null)
            {
                foreach (CellOp op in ops)
                {
                    // Matches either the bare name or the whole original line, ignoring case.
                    if (String.Equals(opPrefix, op.Name, StringComparison.OrdinalIgnoreCase)
                        || String.Equals(opPrefix, op.OpPrefix, StringComparison.OrdinalIgnoreCase))
                        return op;
                }
            }
            return null;
        }

        internal bool MustExplicit
        {
            get
            {
                return this.m_explicit;
            }
        }

        internal bool IsPrefixMember(String number)
        {
            // Null input, or input shorter than four characters, never matches.
            if (number != null && number.Length >= 4)
            {
                // A missing leading zero is added, and the whole number must then equal a prefix
                // entry exactly. For example, "8123" becomes "08123" and matches only an entry
                // "08123"; this is not a starts-with test.
                if (number[0] != '0')
                    number = "0" + number;
                String[] prefix = this.MustExplicit ? CellOp.AreaCode : this.Prefix;
                if (prefix != null)
                {
                    foreach (String pref in prefix)
                    {
                        String cur = pref.Trim();
                        if (number.Equals(cur))
                            return true;
                    }
                }
            }
            return false;
        }

        internal static void LoadData(Stream file)
        {
          
                string txt;
                using (StreamReader reader = new StreamReader(file))
                {
                    txt = reader.ReadToEnd();
                }
                // Line feeds are removed and the text is split on carriage returns, so a file with
                // LF-only line endings is read as a single line.
                string[] lines = txt.Replace("\n", "").Split('\r');
                List<string> numbers = new List<string>(299);
                List<CellOp> scells = new List<CellOp>(20);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    if (line != null && line.Length > 0)
                    {
                        // index > 0 requires text before " - ", and that text becomes an area
                        // code. Lines with neither " - " nor a colon after the first character are
                        // skipped.
                        int index = line.IndexOf(" - ");
                        if (index > 0)
                        {
                            numbers.Add(line.Substring(0, index));
                        }
                        else if (index < 0 && line.IndexOf(':') > 0)
                        {
                            scells.Add(new CellOp(line));
                        }
                    }
                }
                CellOp.AreaCode = numbers.ToArray();
                CellOp.AllOp = scells.ToArray();
            

        }
    }
}
