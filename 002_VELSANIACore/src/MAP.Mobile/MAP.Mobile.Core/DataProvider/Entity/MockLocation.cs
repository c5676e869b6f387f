/*
 * Holds one generated location and serialises it through MockJsonHelper. The constructor starts
 * Children as an empty list. ToJson writes the five string fields and adds a children entry only
 * when at least one child id exists. For ids A and B that entry is the text ["A","B"], joined by
 * hand with commas and passed through Add rather than AddString.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.ResourcesData.Mock;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockLocation
    {
        #region Attributes
        #endregion

        #region Constructors

        public MockLocation()
        {
            this.Children = new List<string>();
        }

        #endregion

        #region Methods

        public string ToJson()
        {
            var helper = new MockJsonHelper();
            helper.AddString("id", this.Id);
            helper.AddString("origin", this.Origin);
            helper.AddString("name", this.Name);
            helper.AddString("type", this.Type);
            helper.AddString("parent", this.Parent);

            if (this.Children != null && this.Children.Count != 0)
            {
                var children = String.Empty;
                var childIndex = 0;
                foreach (var id in this.Children)
                {
                    if (childIndex != 0)
                    {
                        children += ",";
                    }

                    children += $"\"{id}\"";
                    childIndex++;
                }

                helper.Add("children", $"[{children}]");
            }

            return helper.ToJsonObject(false);
        }
        
        #endregion

        #region Properties

        public string Id { get; set; }

        public string Origin { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string Parent { get; set; }

        /// <summary>
        /// Holds child ids, not objects: house ids for a farm, section ids for a house and pen ids
        /// for a section, as the locations provider fills them.
        /// </summary>
        public List<string> Children { get; set; }
        
        #endregion
    }
}
