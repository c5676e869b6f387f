/*
 * Generates a mock location tree for the Core locations request instead of reading stored items.
 * GetData reads per-level counts and a climate-zone switch from the reader's locations settings,
 * and name prefixes from its translations. It calls GenerateFarm once per farm and joins the
 * ToJson output of every MockLocation into one {"items":[...]} string. GenerateFarm builds the
 * farm, houses, optional climate zones, sections and pens, with dotted ids that encode the path;
 * it links parents to children and then flattens the tree depth-first. A missing settings or
 * translation section sets ResultState to Fail and returns an error JSON string.
 */
using System;
using Common.Data;
using Common.Util;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.ResourcesData.Mock;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockCoreLocationsDataProvider : BaseMockDataProvider
    {
        #region Attributes
        #endregion

        #region Properties
        #endregion

        #region Constructors
        public MockCoreLocationsDataProvider()
        {
        }

        #endregion

        #region Methods
        
        public string GetData()
        {
            var reader = new MockDataJsonReader();
            // Both sections are fetched before either is checked, so when both are absent the
            // missing settings section is the failure that gets reported.
            var locationsSettingsToken = reader.GetSettingsToken("Core", "locations");
            var locationsTranslationToken = reader.GetTranslationToken("Core", "locations");

            if (locationsSettingsToken == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Failed to get settings token: locations");
                return GetErrorLoadJson(12294);
            }

            if (locationsTranslationToken == null)
            {
                this.ResultState = ResultState.Fail;
                D.LogW("Failed to get translations token: locations");
                return GetErrorLoadJson(12294);
            }

            // Only the farm count passes 1 as a second argument; the house, section and pen counts
            // pass none. A count of zero or less makes its loop run no times, so zero houses gives
            // just the farm item.
            var farmCount = locationsSettingsToken.GetTokenInt(MockDataJson.MOCK_LOCATIONS_FARM, 1);
            var houseCount = locationsSettingsToken.GetTokenInt(MockDataJson.MOCK_LOCATIONS_HOUSE);
            var sectionCount = locationsSettingsToken.GetTokenInt(MockDataJson.MOCK_LOCATIONS_SECTION);
            var penCount = locationsSettingsToken.GetTokenInt(MockDataJson.MOCK_LOCATIONS_PEN);
            var haveClimateZone = locationsSettingsToken.GetTokenBool(MockDataJson.MOCK_LOCATIONS_CLIMATEZONE);

            // Each prefix passes an English literal as its second argument. The farm prefix plus a
            // 1-based index forms each farm's id and name, such as Demo Farm 1 and Demo Farm 2,
            // which keeps farm ids distinct.
            var farmPrefix = locationsTranslationToken.GetTokenString(MockDataJson.MOCK_LOCATIONS_FARM, "Demo Farm");
            var housePrefix = locationsTranslationToken.GetTokenString(MockDataJson.MOCK_LOCATIONS_HOUSE, "House");
            var sectionPrefix = locationsTranslationToken.GetTokenString(MockDataJson.MOCK_LOCATIONS_SECTION, "Section");
            var penPrefix = locationsTranslationToken.GetTokenString(MockDataJson.MOCK_LOCATIONS_PEN, "Pen");

            var items = new List<MockLocation>();
            // Farms are generated one after another and appended in order. For 1 farm, 2 houses, 3
            // sections, 4 pens and climate zones on, the list has 1 + 2 + 4 + 6 + 24 = 37 items.
            for (var index = 0; index < farmCount; index++)
            {
                items.AddRange(this.GenerateFarm(houseCount, sectionCount, penCount, haveClimateZone, farmPrefix, (index + 1).ToString(), housePrefix, sectionPrefix, penPrefix));
            }

            var output = new StringBuilder();
            // The envelope is written by hand, and a comma goes before every item except the
            // first, so zero farms give {"items":[]}.
            output.Append("{\"items\":[");
            int itemIndex = 0;
            foreach (var item in items)
            {
                if (itemIndex != 0)
                {
                    output.Append(",");
                }

                output.Append(item.ToJson());
                itemIndex++;
            }
            output.Append("]}");

            return output.ToString();
        }

        /// <summary>
        /// Builds one farm's subtree. The per-level lists are local to this call, so the Parent
        /// filters at the end only ever match this farm's locations.
        /// </summary>
        private List<MockLocation> GenerateFarm(int houseCount, int sectionCount, int penCount, bool haveClimateZone,
                                                string farmPrefix, string farmSuffix, string housePrefix, string sectionPrefix, string penPrefix)
        {
            var output = new List<MockLocation>();

            var houses = new List<MockLocation>();
            var sections = new List<MockLocation>();
            var climateZones = new List<MockLocation>();
            var pens = new List<MockLocation>();
            var creationLocations = new List<MockLocation>();

            string farmId = String.Format("{0} {1}", farmPrefix, farmSuffix);
            var farm = new MockLocation
            {
                Id = farmId,
                Origin = farmId,
                Name = farmId,
                Type = "Farm"
            };

            for (var houseIndex = 0; houseIndex < houseCount; houseIndex++)
            {
                // Ids use the 0-based index and names use the 1-based one, so the second house of
                // Demo Farm 1 has id Demo Farm 1.H1 and name House 2. Every level copies the farm
                // id into Origin.
                var house = new MockLocation
                {
                    Id = $"{farm.Id}.H{houseIndex.ToString()}",
                    Origin = farm.Origin,
                    Name = String.Format("{0} {1}", housePrefix, (houseIndex + 1).ToString()),
                    Type = "House",
                    Parent = farm.Id
                };

                // Each house gets exactly two zones, Z1 named Front and Z2 named Rear, whose
                // Parent is the house. They are not added to the house's Children, which list only
                // sections.
                if (haveClimateZone)
                {
                    var climatezone1 = new MockLocation
                    {
                        Id = $"{house.Id}.Z1",
                        Origin = farm.Origin,
                        Name = "Front"
                    };
                    climatezone1.Type = "ClimateZone";
                    climatezone1.Parent = house.Id;

                    var climatezone2 = new MockLocation
                    {
                        Id = $"{house.Id}.Z2",
                        Origin = farm.Origin,
                        Name = "Rear"
                    };
                    climatezone2.Type = "ClimateZone";
                    climatezone2.Parent = house.Id;

                    climateZones.Add(climatezone1);
                    climateZones.Add(climatezone2);
                }

                for (var sectionIndex = 0; sectionIndex < sectionCount; sectionIndex++)
                {
                    // Section names repeat the 1-based house number, so id Demo Farm 1.H1.S0 is
                    // named H2.Section 1 and names stay distinct across houses within a farm.
                    var section = new MockLocation
                    {
                        Id = $"{house.Id}.S{sectionIndex.ToString()}",
                        Origin = farm.Origin,
                        Name = String.Format("H{0}.{1} {2}", (houseIndex + 1).ToString(), sectionPrefix, (sectionIndex + 1).ToString()),
                        Type = "Section",
                        Parent = house.Id
                    };

                    for (var penIndex = 0; penIndex < penCount; penIndex++)
                    {
                        // Pen ids extend the section id, for example Demo Farm 1.H1.S0.P0, named
                        // H2.S1.Pen 1.
                        var pen = new MockLocation
                        {
                            Id = $"{section.Id}.P{penIndex.ToString()}",
                            Origin = farm.Origin,
                            Name = String.Format("H{0}.S{1}.{2} {3}", (houseIndex + 1).ToString(), (sectionIndex + 1).ToString(), penPrefix, (penIndex + 1).ToString()),
                            Type = "Pen"
                        };
                        pen.Parent = section.Id;

                        // Each pen goes into its own list and its id into the section's Children
                        // before the section itself is stored.
                        creationLocations.Add(pen);

                        section.Children.Add(pen.Id);
                    }

                    sections.Add(section);
                    house.Children.Add(section.Id);
                }

                houses.Add(house);
                farm.Children.Add(house.Id);
            }

            // The flattened order is the farm, then for each house: the house, its zones if any,
            // then each section followed directly by its pens. Matching on Parent finds the right
            // children because ids are unique within the farm.
            output.Add(farm);
            foreach (var house in houses)
            {
                output.Add(house);

                output.AddRange(climateZones.Where(i => i.Parent == house.Id));

                var housesectionso = sections.Where(i => i.Parent == house.Id);
                foreach (var section in housesectionso)
                {
                    output.Add(section);

                    output.AddRange(creationLocations.Where(i => i.Parent == section.Id));
                }
            }

            return output;
        }
        
        #endregion
    }
}
