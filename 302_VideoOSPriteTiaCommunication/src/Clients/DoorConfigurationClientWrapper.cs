/*
 * Reads every door configuration from a unit by paging through list requests, using a client built
 * with the fault-detail behavior and the stored credentials.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Pacs;

namespace VideoOS.PriteTia.Communication.Clients
{
    public class DoorConfigurationClientWrapper : ClientWrapper<AxisDoorControlPortClient, AxisDoorControlPort>
    {
        public DoorConfigurationClientWrapper(Uri baseUri, String userName, String password) : base(baseUri, userName, password) { }
        protected override AxisDoorControlPortClient CreateClient()
        {
            AxisDoorControlPortClient client = new AxisDoorControlPortClient(new VapixBinding(), new VapixEndpoint(this.BaseUri));

            // If setting up the new client throws, it is closed before the error propagates, so a
            // half-configured client is never returned.
            try
            {
                client.ChannelFactory.Endpoint.Behaviors.Add(new FaultDetailBehavior());
                client.ClientCredentials.UserName.UserName = this.UserName;
                client.ClientCredentials.UserName.Password = this.Password;
                return client;
            }
            catch
            {
                client.Close();
                throw;
            }
        }

        public async Task<IEnumerable<DoorConfiguration>> GetDoorConfigurationAsync()
        {
            List<DoorConfiguration> items = new List<DoorConfiguration>();

            // Null asks for the first page, and each response's NextStartReference asks for the
            // next.
            String startNode = null;

            do
            {
                GetDoorConfigurationListRequest request = new GetDoorConfigurationListRequest(ItemLimit, startNode);

                GetDoorConfigurationListResponse response = await this.CallWithRetryAsync<GetDoorConfigurationListResponse>(
                    (client) => (callback, state) => client.BeginGetDoorConfigurationList(request, callback, state), 
                    (client) => (result) => client.EndGetDoorConfigurationList(result));

                // A page without items is skipped rather than added as null.
                if (response.DoorConfiguration != null)
                {
                    items.AddRange(response.DoorConfiguration);
                }

                // A null or empty reference ends the loop. Example: with 100 items per page and
                // 250 doors, pages one and two return references, and the third call's empty
                // reference stops it.
                startNode = response.NextStartReference;
            }
            while (!String.IsNullOrEmpty(startNode));

            return items;
        }
    }
}
