/*
 * Gives index- and id-based access to one master data table held in memory. Initialize loads all
 * rows of TMasterDataObj into Datas and every other member reads that list, so it must be called
 * first. Subclasses decide how a row becomes display text, caption and sub-caption, and indexes
 * follow the row order returned by the database access.
 */
namespace VELSANIA.Core.ResourcesData.Controller
{
    using System.Collections.Generic;
    using System.Linq;

    using Common.Helper;
    using VELSANIA.Core.ResourcesData.Model;

    public abstract class MasterdataObjPropertyHelper<TMasterDataObj> : IMasterdataObjPropertyHelper where TMasterDataObj : BaseFlatObjectTable, new()
    {
        /// <summary>
        /// Settable from outside, which replaces the list Initialize loaded.
        /// </summary>
        public List<TMasterDataObj> Datas { get; set; }

        public MasterdataObjPropertyHelper()
        {
        }

        public virtual void Initialize()
        {
            Datas = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TMasterDataObj>();
        }

        /// <summary>
        /// An id with no matching row is shown as the id itself.
        /// </summary>
        public string GetDataDisplay(string dataId)
        {
            string display = string.Empty;

            TMasterDataObj data = Datas.Where(p => p.ObjId == dataId).FirstOrDefault();
            if (data != null)
            {
                display = this.GetDisplayOfData(data);
            }
            else
            {
                display = dataId;
            }

            return display;
        }

        /// <summary>
        /// An index outside the list gives an empty string instead of throwing, because
        /// ElementAtOrDefault returns null there.
        /// </summary>
        public string GetDataValueByIndex(int index)
        {
            string value = string.Empty;

            TMasterDataObj data = Datas.ElementAtOrDefault(index);
            if (data != null)
            {
                value = data.ObjId;
            }

            return value;
        }

        public string GetDataDisplayByIndex(int index)
        {
            string display = string.Empty;

            TMasterDataObj data = Datas.ElementAtOrDefault(index);
            if (data != null)
            {
                display = this.GetDisplayOfData(data);
            }

            return display;
        }

        /// <summary>
        /// Returns -1 when no row has this id, and the first match when several do.
        /// </summary>
        public int GetIndexOfData(string id)
        {
            return Datas.FindIndex(i => i.ObjId == id);
        }

        public int GetDataCount()
        {
            return Datas.Count;
        }

        /// <summary>
        /// Like GetDataDisplayByIndex, an index outside the list gives an empty string.
        /// </summary>
        public string GetCaption(int index)
        {
            string caption = string.Empty;

            TMasterDataObj data = Datas.ElementAtOrDefault(index);
            if (data != null)
            {
                caption = this.GetCaptionOfData(data);
            }

            return caption;
        }

        public string GetSubCaption(int index)
        {
            string caption = string.Empty;

            TMasterDataObj data = Datas.ElementAtOrDefault(index);
            if (data != null)
            {
                caption = this.GetSubCaptionOfData(data);
            }

            return caption;
        }

        protected abstract string GetDisplayOfData(TMasterDataObj data);

        protected abstract string GetCaptionOfData(TMasterDataObj data);

        protected abstract string GetSubCaptionOfData(TMasterDataObj data);
    }
}
