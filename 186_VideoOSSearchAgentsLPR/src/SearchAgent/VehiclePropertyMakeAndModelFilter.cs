/*
 * Builds one search group that matches object data against any of the given vehicle make-and-model
 * pairs.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Communication.AlarmClient;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    public class VehiclePropertyMakeAndModelFilter : IFilter
    {
        public SearchGroup Group { get; }

        public VehiclePropertyMakeAndModelFilter(IEnumerable<(string make, string model)> makeModels)
        {
            List<SearchElement> list = new List<SearchElement>();
            foreach (var makeModel in makeModels)
            {
                string attribute = "ObjectData";
                SearchOperator makeModelOperator = SearchOperator.Contains;
                // Wraps the make and model in % marks inside text naming the VehicleMake,
                // VehicleModel and VehicleSide keys.
                string filterString = $"\"VehicleMake\":{{\"Value\":\"%{makeModel.make}%\"VehicleModel\":{{\"Value\":\"%{makeModel.model}%\"VehicleSide";
                var createElement = Filter.CreateElement(attribute, makeModelOperator, filterString);
                list.Add(createElement);
            }

            // With no pairs, Group stays null instead of holding an empty group.
            if (list.Count > 0)
            {
                // Or joins the elements, so matching any one pair satisfies the group.
                Group = Filter.CreateGroup(LogicalOperator.Or, list.ToArray());
            }
        }
    }
}
