/*
 * Builds the JSON for an Avro map schema: the constructor adds a type of map and the given value
 * type to one JSON object, and AsString renders that object.
 */
using System;

namespace CimSyntaxGen.AvroGeneration
{
    public class AvroMap< TValue > : JsonBase
    {

        private JsonKeyValue<string> values;
        private JsonKeyValue<string> type = new JsonKeyValue<string>("type", "map");
        private String name = "";
        private JsonObject<TValue> jObj = new JsonObject<TValue>("");

        public AvroMap(String valueType)
        {           
            values = new JsonKeyValue<string>("values", valueType);
          
            // create a map
            jObj.Add(type);
            jObj.Add(values);
        }

        /// <summary>
        /// Nothing assigns this field, so this returns its initial value.
        /// </summary>
        public String GetName()
        {
            return name;
        }

        public String AsString()
        {
            return jObj.AsString();
        }   

    }
}
