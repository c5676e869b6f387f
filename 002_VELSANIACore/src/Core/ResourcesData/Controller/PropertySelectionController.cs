/*
 * Lets the user choose which metadata columns are shown and persists the choice as rows of
 * TSelectedMetadataTable in the server database. Each public call queues an action on the request
 * thread. The action raises OnLoading on the respond thread and does the database work. For
 * GetData and SetData only, it then raises OnGetData or OnSetData with the result, with State set
 * to Failed if an exception was caught. The first stored row, in the order GetAllItems returns, is
 * handled as a fixed column: it is left out of the selectable tree and the reported selection, and
 * SetData keeps it in front.
 */
using System;
using System.Collections.Generic;
using Common.Data;
using Common.Util;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Model;
using System.Linq;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public class PropertySelectionController<TSelectedMetadataTable>:IPropertySelectionController, IRequestRespond
    where TSelectedMetadataTable:BaseSelectedMetadatasTable, new()
  {
    #region Field
    /// <summary>
    /// The full metadata list from the constructor; each GetData builds the selection tree from it.
    /// </summary>
    private List<ObjMetadata> mMetadatas;
    #endregion

    #region Event
    public event EventHandler<PropertySelectionGetEventArgs> OnGetData;
    public event EventHandler<PropertySelectionSetEventArgs> OnSetData;
    public event EventHandler OnLoading;
    #endregion

    #region Constructor
    public PropertySelectionController(List<ObjMetadata> metadatas)
    {
      this.mMetadatas = metadatas;
    }
    #endregion

    #region Method
    public void GetData()
    {
      this.BeginInvokeOnRequestThread(GetDataAction);
    }

    public void SetData(IEnumerable<string> selectedMetadataIds)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      param.Extra = selectedMetadataIds;
      this.BeginInvokeOnRequestThread(SetDataAction, param);
    }

    private void GetDataAction()
    {
      this.BeginInvokeOnRespondThread(()=> 
      {
        if (OnLoading != null)
        {
          OnLoading(this, null);
        }
      });

      PropertySelectionGetEventArgs args = new PropertySelectionGetEventArgs(this);
      try
      {
        var selectedMetadatas = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadataTable>();

        // The fixed first row's metadata is removed from the tree, and Skip(1) likewise drops it
        // from the reported selected ids.
        var firstSelectedMetadata = selectedMetadatas.FirstOrDefault();
        var metadatasToUse       = mMetadatas;
        if (firstSelectedMetadata != null)
        {
          metadatasToUse = mMetadatas.Where(i => i.Id != firstSelectedMetadata.Id).ToList();
        }
        args.Data = ParseToSelectionData(metadatasToUse, selectedMetadatas);
        args.SelectedMetadataIds = selectedMetadatas.Skip(1).Select(i => i.Id).ToList();
      }
      catch (Exception ex)
      {
        // On failure, Data and SelectedMetadataIds stay null, and OnGetData is still raised below.
        D.LogW($"Failed to get metadatas for selection: {ex.Message}");
        args.State = ResultState.Failed;
      }

      this.BeginInvokeOnRespondThread(()=> 
      {
        if(OnGetData!=null)
        {
          OnGetData(this,args);
        }
      });
    }

    public void SetDataAction(BackgroundThreadRequestParam param)
    {
      this.BeginInvokeOnRespondThread(() =>
      {
        if (OnLoading != null)
        {
          OnLoading(this, null);
        }
      });
      PropertySelectionSetEventArgs args = new PropertySelectionSetEventArgs(this);
      try
      {
        // If Extra is not a string sequence this is null, the Where below throws, and the catch
        // reports Failed.
        var selectedMetadataIds     = param.Extra as IEnumerable<string>;
        var detailedMetadataItems   = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadataTable>();
        var currentDetailedMetadata = detailedMetadataItems.FirstOrDefault();
        // Stored rows that are in the new selection and marked searchable; they decide whether the
        // fixed row keeps its own searchable flag.
        var currentSearchableItems  = detailedMetadataItems.Where(p => selectedMetadataIds.Contains(p.Id))
                                                           .Where(x => x.IsSearchableColumn)
                                                           .ToList();

        var selectedDetailedMetadataItems = new List<TSelectedMetadataTable>();
        var sortOrder = 0;
        if (currentDetailedMetadata != null)
        {
          // The fixed row stays at SortOrder 0 and is forced searchable if no selected row is
          // searchable. Example: with stored A (fixed, not searchable), B (searchable) and C,
          // choosing [C] makes A searchable, while choosing [B, C] keeps A as stored.
          selectedDetailedMetadataItems.Add(new TSelectedMetadataTable()
          {
            Id = currentDetailedMetadata.Id,
            SortOrder = sortOrder++,
            IsSearchableColumn = currentSearchableItems.Count > 0 ? currentDetailedMetadata.IsSearchableColumn : true
          });
        }
        // Selected ids follow in the given order with SortOrder 1, 2, and so on; ids with a stored
        // row reuse it and keep its searchable flag, and new ids get a row that is not searchable.
        foreach(var id in selectedMetadataIds)
        {
          var item = detailedMetadataItems.Where(p => p.Id == id).FirstOrDefault();
          if(item != null)
          {
            item.SortOrder = sortOrder++;
            selectedDetailedMetadataItems.Add(item);
          }
          else
          {
            selectedDetailedMetadataItems.Add(new TSelectedMetadataTable()
            {
              Id = id,
              SortOrder = sortOrder++,
              IsSearchableColumn = false
            });
          }
        }

        CoreManager.Instance.ServerDb.DbAccess.ClearAndSaveItems(selectedDetailedMetadataItems);
      }
      catch (Exception ex)
      {
        D.LogW($"Failed to set property selection: {ex.Message}");
        args.State = ResultState.Failed;
      }

      this.BeginInvokeOnRespondThread(() =>
      {
        if (OnSetData != null)
        {
          OnSetData(this, args);
        }
      });
    }

    /// <summary>
    /// Neither AddLocalKey nor RemoveLocalKey raises a completion event; only OnLoading fires, and
    /// failures are only logged.
    /// </summary>
    public void AddLocalKey(string key)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      param.Extra = key;
      this.BeginInvokeOnRequestThread(AddLocalKeyAction, param);
    }

    public void AddLocalKeyAction(BackgroundThreadRequestParam param)
    {
      this.BeginInvokeOnRespondThread(() =>
      {
        if (OnLoading != null)
        {
          OnLoading(this, null);
        }
      });
      try
      {
        var key = param.Extra as string;
        // Rows are ordered by SortOrder so the renumbering below keeps their current order.
        var selectedDetailedMetadataItems = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<TSelectedMetadataTable>().OrderBy(m => m.SortOrder).ToList();
        var exists = selectedDetailedMetadataItems.FirstOrDefault(m => m.Id == key);
        // A key that is already stored causes no write.
        if (exists == null)
        {
          // Existing rows are renumbered 0..n-1 and the new key is appended with SortOrder n and
          // not searchable; with three stored rows it gets 3.
          var sortOrder = 0;
          foreach (var n in selectedDetailedMetadataItems)
          {
            n.SortOrder = sortOrder++;
          }
          selectedDetailedMetadataItems.Add(new TSelectedMetadataTable()
          {
            Id = key,
            SortOrder = sortOrder++,
            IsSearchableColumn = false
          });
          CoreManager.Instance.ServerDb.DbAccess.ClearAndSaveItems(selectedDetailedMetadataItems);
        }
      }
      catch (Exception ex)
      {
        D.LogW($"Failed to set property selection: {ex.Message}");
      }
    }

    public void RemoveLocalKey(string key)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      param.Extra = key;
      this.BeginInvokeOnRequestThread(RemoveLocalKeyAction, param);
    }

    public void RemoveLocalKeyAction(BackgroundThreadRequestParam param)
    {
      this.BeginInvokeOnRespondThread(() =>
      {
        if (OnLoading != null)
        {
          OnLoading(this, null);
        }
      });
      try
      {
        var key = param.Extra as string;
        Database.WhereCondition wc = new Database.WhereCondition();
        // Deletes every row whose Id equals the key; the remaining SortOrder values are not
        // renumbered.
        wc.AddWhere(MembersOf<TSelectedMetadataTable>.GetName(x => x.Id), Database.WhereCondition.TypeExpression.Equal, key);
        CoreManager.Instance.ServerDb.DbAccess.Delete<TSelectedMetadataTable>(wc);
      }
      catch (Exception ex)
      {
        D.LogW($"Failed to set property selection: {ex.Message}");
      }
    }

    /// <summary>
    /// Builds a two-level tree: one branch per Category, in order of first appearance, and one leaf
    /// per metadata Id under it. A leaf is marked selected when any stored row has its Id, and a
    /// repeated Id within the same category yields a single leaf.
    /// </summary>
    protected PropertySelectionData ParseToSelectionData(List<ObjMetadata> metadatas, List<TSelectedMetadataTable> selectedMetadatas)
    {
      PropertySelectionData root = new PropertySelectionData();
      foreach (var metadata in metadatas)
      {
        var child = root.Children.FirstOrDefault(c => c.Key == metadata.Category);
        if (child == null)
        {
          child = new PropertySelectionData()
          {
            Key = metadata.Category,
            Text = metadata.DisplayCategory,
            NodeType = Model.TreeNodeType.Branch
          };
          root.Children.Add(child);
        }
        var subchild = child.Children.FirstOrDefault(k => k.Key == metadata.Id);
        if (subchild == null)
        {
          subchild = new PropertySelectionData()
          {
            Key = metadata.Id,
            Text = metadata.DisplayName,
            NodeType = Model.TreeNodeType.Leaf,
            IsSelected = selectedMetadatas.Any(i => i.Id== metadata.Id)
          };
          child.Children.Add(subchild);
        }
      }
      return root;
    }
    #endregion
  }

  #region Model
  /// <summary>
  /// Tree node used for both category branches and metadata leaves; Key holds the category or the
  /// metadata id.
  /// </summary>
  public class PropertySelectionData : ITreeNode<PropertySelectionData>
  {
    #region Property
    public IList<PropertySelectionData> Children
    {
      get;
      set;
    }

    public TreeNodeType NodeType
    {
      get;
      set;
    }

    public string Text
    {
      get;
      set;
    }

    public string Description
    {
      get;
      set;
    }

    public bool IsSelected
    {
      get;
      set;
    }

    public string Key
    {
      get;
      set;
    }
    #endregion

    #region Constructor
    public PropertySelectionData()
    {
      // Children starts empty so ParseToSelectionData can add nodes without null checks.
      this.Children = new List<PropertySelectionData>();
    }
    #endregion
  }
  #endregion

  #region Event
  public class PropertySelectionGetEventArgs : BaseEventArgs
  {
    #region Property
    public PropertySelectionData Data
    {
      get;
      set;
    }

    /// <summary>
    /// Ids of the selected columns in the order GetAllItems returned them, without the fixed first
    /// row.
    /// </summary>
    public List<string> SelectedMetadataIds
    {
      get;
      set;
    }
    #endregion

    #region Constructor
    public PropertySelectionGetEventArgs(object userState) : base(userState)
    {

    }
    #endregion
  }

  public class PropertySelectionSetEventArgs : BaseEventArgs
  {
    #region Constructor
    public PropertySelectionSetEventArgs(object userState) : base(userState)
    {

    }
    #endregion
  }
  #endregion
}
