/*
 * Builds the JSON for an Avro fixed type by putting name, size and type entries into one JSON
 * object in the constructor, which AsString then renders.
 */
using CimSyntaxGen.ParserValidation;
using System;

namespace CimSyntaxGen.AvroGeneration
{
    public class AvroFixed< TValue > : JsonBase
    {

        private string name;
        private JsonObject<TValue> jObj = new JsonObject<TValue>("");
        private JsonKeyValue<string> type = new JsonKeyValue<string>("type", "fixed");

        public AvroFixed(String name, long sizeInKilobytes)
        {           
            this.name = name;
           
            // The stored name keeps the raw argument, but the emitted name passes through
            // AvroRecord.GetAvroCaseName, so the two can differ.
            jObj.Add(new JsonKeyValue<string>("name", AvroRecord.GetAvroCaseName(name)));
            jObj.Add(new JsonKeyValue<long>("size", sizeInKilobytes));
            jObj.Add(type);
         
        }     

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
