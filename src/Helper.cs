/*
 * A single shared instance keeps one in-memory list of denominations, loaded from and saved as
 * JSON in a file in the user's Documents folder. GetData rebuilds that list on every call, falling
 * back to a built-in default set when the file is missing, holds an empty array, or fails to read
 * or parse. SaveData appends one entry and rewrites the whole file. DataExists only checks the
 * in-memory list.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace CashCalculator
{
    public class Helper
    {
        /// <summary>
        /// GetData may replace this with a newly deserialized collection, so a collection returned
        /// earlier can stop being the one this class updates.
        /// </summary>
        private ObservableCollection<CurrencyObj> lst = new ObservableCollection<CurrencyObj>();
        /// <summary>
        /// Created once when the type initializes; getInstance always returns this same object.
        /// </summary>
        private static Helper ourInstance = new Helper();
        private string FileName = "myCurrency.txt";
        public static Helper getInstance { get { return ourInstance; } }
        private string GetFilePath()
        {
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), FileName);
        }

        public ObservableCollection<CurrencyObj> GetData()
        {
            try
            {
                lst.Clear();
                string filePath = GetFilePath();
                if (File.Exists(filePath))
                {
                    string json = File.ReadAllText(filePath);
                    if (!string.IsNullOrEmpty(json))
                    {
                        // Deserialization swaps in a new collection instead of filling the cleared
                        // one; a file holding [] yields zero items and so gets the defaults.
                        lst = JsonConvert.DeserializeObject<ObservableCollection<CurrencyObj>>(json);
                        if (lst.Count == 0)
                        {
                            DefaultData();
                        }
                    }
                    else
                    {
                        // A file that exists but is empty leaves the list empty, with no defaults.
                        lst.Clear();
                    }
                }
                else
                {
                    DefaultData();
                }
            }
            catch
            {
                // Any read or parse error is swallowed, and the defaults are returned instead.
                DefaultData();
            }

            return lst;
        }

        /// <summary>
        /// Nine denominations from 2000 down to 5, with zero counts and all marked required;
        /// nothing is written to disk here.
        /// </summary>
        private void DefaultData()
        {
            lst.Clear();
            lst.Add(new CurrencyObj { Denomination = 2000, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 1000, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 500, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 200, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 100, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 50, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 20, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 10, Count = 0, Value = 0, IsRequired = true });
            lst.Add(new CurrencyObj { Denomination = 5, Count = 0, Value = 0, IsRequired = true });
        }

        /// <summary>
        /// Writes the passed collection, not the held list, so the in-memory list stays unchanged
        /// until the next GetData.
        /// </summary>
        public void SaveList(ObservableCollection<CurrencyObj> lst)
        {
            File.WriteAllText(GetFilePath(), JsonConvert.SerializeObject(lst));
        }

        public void SaveData(int denomination)
        {
            // Duplicates are not rejected here; DataExists is the separate check. Count and Value
            // stay 0.
            lst.Add(new CurrencyObj { Denomination = denomination, IsRequired = true });
            File.WriteAllText(GetFilePath(), JsonConvert.SerializeObject(lst));
        }

        /// <summary>
        /// Reflects the file only as of the last GetData or SaveData.
        /// </summary>
        public bool DataExists(int denomination)
        {
            if (lst.Where(x => x.Denomination == denomination).Count() > 0)
            {
                return true;
            }
            return false;
        }

    }
}
