/*
 * Fetches the country list with a parameterless GET to /utility/countries and turns the JSON array
 * reply into CountryAPI objects in Countries.
 */
using System.Collections.Generic;
using Data.Track;
using System.Net.Json;

namespace NetSync.OAuth
{
    public class OAuthGetCountriesList : OAuthOperation
    {
        public List<CountryAPI> Countries;
        protected override void SetUpParameters()
        {
        }

        protected override string HttpMethod
        {
            get { return "GET"; }
        }

        protected override void OperationResult(JsonObject resultObject)
        {
            // A reply that is not a JSON array returns here, leaving Countries as it was (null
            // before any result) without raising an error.
            JsonArrayCollection c = resultObject as JsonArrayCollection;
            if (c == null)
                return;
            Countries = new List<CountryAPI>();
            //Load Results
            foreach (JsonObject o in c)
            {
                // Each element must be a JSON object; any other element type makes this cast
                // throw.
                JsonObjectCollection co = (JsonObjectCollection)o;

                CountryAPI i = CountryAPI.LoadFromJsonApiResult(co);

                Countries.Add(i);
            }

        }


        protected override string MethodUrl
        {
            get { return Program.API_URL + "/utility/countries"; }
        }
    }
}
