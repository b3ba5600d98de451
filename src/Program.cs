/*
 * Downloads a JSON list of pizzas, counts how many pizzas share each set of toppings, and prints
 * up to twenty of the most common sets with their rank and count. fn_String_Together_topping turns
 * each pizza's toppings into one order-independent key, a Hashtable tallies the keys, and the
 * tallies are copied into toppingsSorted rows for sorting. Any exception in downloading, parsing
 * or counting is caught in Main, and only its message is printed.
 */
using System;
using System.Net;

using System.Web.Script.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace PizzaPieII
{
    class Program
    {
        /// <summary>
        /// Target type for the deserializer: each JSON object's "toppings" array fills this
        /// property.
        /// </summary>
        public class PizzaToppings
        {
            private string[] _toppings;
            public string[] toppings
            {
                get { return _toppings; }
                set { _toppings = value;  }
            }
        }
        public class toppingsSorted
        {
            private int _SortKey;
            private string _SortTopping;
            public int SortKey
            {
                get { return _SortKey; }
                set { _SortKey = value; }
            }
            public string SortTopping
            {
                get { return _SortTopping; }
                set { _SortTopping = value; }
            }
        }

        static void Main(string[] args)
        {
            System.Console.WriteLine("Hello World!");
            string sJsonOut = string.Empty;

            WebClient wclient = new WebClient();
            try {
                sJsonOut = wclient.DownloadString(@"http://files.pizza-data.example/pizzas.json");

                JavaScriptSerializer jse = new JavaScriptSerializer();
                List<PizzaToppings> ParsedPizzaToppings = jse.Deserialize<List<PizzaToppings>>(sJsonOut);
                Hashtable ToppingList = new Hashtable();
                // This entry starts at a count of zero, so after the ascending sort it is the only
                // zero and sits at index 0, which the print loop never reaches.
                ToppingList.Add("dummy topping XXXXXX", 0);
                string toppingKey;
                foreach (PizzaToppings oToppings in ParsedPizzaToppings)
                {
                    toppingKey = fn_String_Together_topping(oToppings.toppings);
                    if (ToppingList.Contains(toppingKey))
                    {
                        ToppingList[toppingKey] = (int)ToppingList[toppingKey] + 1;
                    }
                    else {
                        ToppingList.Add(toppingKey, 1);
                    }
                }
                List<toppingsSorted> topToPrint = new List<toppingsSorted>();
                toppingsSorted tosort;
                foreach (DictionaryEntry de in ToppingList)
                {
                    tosort = new toppingsSorted();
                    tosort.SortKey = (int)(de.Value);
                    tosort.SortTopping = (string)(de.Key);
                    topToPrint.Add(tosort);
                }
                // The print loop stops just above SortIndex, so at most 20 rows print. With 25
                // entries, SortIndex is 4 and indices 24 down to 5 print. With 10 entries, it is 0
                // and indices 9 down to 1 print.
                int SortIndex =  topToPrint.Count - 1 ;
                if (SortIndex < 20)
                {
                    SortIndex = 0;
                }
                else {
                    SortIndex = SortIndex - 20;
                }
                // The sort is ascending by count, so the loop walks from the end to print the
                // largest first. List.Sort is not stable, so equal counts come out in no fixed
                // order.
                topToPrint.Sort((x, y) => x.SortKey.CompareTo(y.SortKey));
                int printNo = 1;
                for (int I = topToPrint.Count - 1; I > SortIndex ; I--)
                {
                    System.Console.WriteLine("{0} -> {1} -> {2}", topToPrint[I].SortTopping, printNo, topToPrint[I].SortKey);
                    printNo++;
                }

                System.Console.WriteLine("ALL Done");
            } catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);

            }
        }
        /// <summary>
        /// Sorts the caller's array in place, then joins the items with ", ", so ["ham","cheese"]
        /// and ["cheese","ham"] both give "cheese, ham". An empty array gives "".
        /// </summary>
        public static string fn_String_Together_topping(string[] PizzaToppings)
        {
            string _topping = @"";
            Array.Sort(PizzaToppings);
            for (int I = 0; I < PizzaToppings.Length; I++)
            {
                _topping = _topping + PizzaToppings[I]+", ";
            }
            // This branch is skipped for an empty array, where Substring with a length of -2 would
            // throw.
            if (_topping.Length > 0)
            {
                return _topping.Substring(0, _topping.Length - 2); // Get rid of the extra ", " 
            }
            else {
                return _topping;
            }
        }
    }
}
