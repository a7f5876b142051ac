/*
 * Downloads the checklist headers the server returns from /api/CheckLists/Get as JSON and turns
 * the returned array into a list. The call blocks on .Result for both the request and the body
 * read. Any exception inside the try is swallowed, so callers only ever see a list or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace CheckListBuilder.Classi.db
{
   public class CheckListWebRequest
    {

        public CheckListWebRequest()
        {

        }

        public List<CheckList> getCheckList()
        {
            List<CheckList> Lista = null;

            using HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            try
            {
                using HttpResponseMessage response = client.GetAsync(GlobalClass.IndirizzoServer + "/api/CheckLists/Get").Result;



                if (response.IsSuccessStatusCode)
                {

                    var content = response.Content.ReadAsStringAsync().Result;
                    Lista = JsonConvert.DeserializeObject<CheckList[]>(content).ToList();



                }
            }
            catch (Exception)
            { }
            // null: the server did not answer, answered with an error or sent a list that can't be read
           

            return Lista;
        }
    }
}
