using System.Collections.Generic;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;
using Xunit;

namespace CalleRix.Tests
{
    public class DataManagerTests
    {
        [Fact]
        public void CachesAListAsBaseServiceDoes()
        {
            var states = DataManager<StateModel>.Instance;
            states.InsertOrReplaceAll(new List<StateModel>
            {
                new StateModel { StateId = 1, CountryId = 1, Name = "{\"english\":\"Gujarat\",\"hindi\":\"गुजरात\"}" },
                new StateModel { StateId = 2, CountryId = 1, Name = "Maharashtra" }
            });
            states.InsertOrReplaceAll(new List<StateModel> { new StateModel { StateId = 2, CountryId = 2, Name = "Rajasthan" } });

            Assert.Equal(2, states.GetAll().Count);
            Assert.Equal("Rajasthan", states.GetAllByColumn("CountryId", 2).Single().Name);
            Assert.Equal("Gujarat", states.GetAllByColumn("StateId", 1).Single().LocaleName);

            states.DeleteById("2");

            Assert.Equal(new[] { 1 }, states.GetAll().Select(x => x.StateId));
        }
    }
}
