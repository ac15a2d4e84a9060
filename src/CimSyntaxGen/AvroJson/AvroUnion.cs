/*
 * Collects JSON elements in a list and renders them as an Avro union, a JSON array of each
 * element's own AsString output in insertion order. Add and Append grow the list; GetList returns
 * that same list, so changes through it show up in later output.
 */
using System.Collections.Generic;

namespace CimSyntaxGen.AvroGeneration
{
    public class AvroUnion<TValue> : JsonBase
    {
        private readonly string QUOTES = "\"";
        private readonly string START = "[";
        private readonly string END = "]";
        private string name = "";
        private List<JsonBase> elemList = new List<JsonBase>();
       
        public AvroUnion()
        {
        }

        public string GetName()
        {
            return name;
        }


       

        public void Append(List<JsonBase> otherElemList)
        {
           elemList.AddRange(otherElemList);
        }

        public void Add(JsonBase value)
        {
            elemList.Add(value);
        }
        public List<JsonBase> GetList()
        {
            return elemList;
        }

        public string AsString()
        {
            string temp = "";
            temp += START;  
         
            // Commas go only between elements, so an empty list gives "[]" and a single element x
            // gives "[x]".
            for (int i = 0; i < elemList.Count; i++)
            {
                temp += elemList[i].AsString();
                if (i < (elemList.Count - 1))
                {
                    temp += ",";
                }
            }
            temp += END;
            return temp;

        }
     

    }
}
