/*
 * Applies per-id overrides to a list of key infos in place. Each key info that has an entry keyed
 * by its Id gets that entry's KeyOrder. When the entry names another key info in the list, it also
 * takes that one's Category.
 */
using VELSANIA.Core.ResourcesData.Controller;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Model.Overrides
{
    public class KeyInfosOverrideData
    {   
        public int KeyOrder { get; set; }
        public string FollowCategoryKeyInfosId { get; set; }
    }

    public static class KeyInfosOverrider
    {
        public static void OverrideKeyInfo<TKeyInfo>(List<TKeyInfo> keyInfos, Dictionary<string, KeyInfosOverrideData> OverrideKIInfos) where TKeyInfo : class, IKeyInfo
        {
            foreach (var op in keyInfos)
            {
                // ContainsKey throws ArgumentNullException for a key info whose Id is null.
                if (OverrideKIInfos.ContainsKey(op.Id))
                {
                    var overrideKi = OverrideKIInfos[op.Id];
                    op.KeyOrder = overrideKi.KeyOrder;

                    // Items are updated in list order, so chains depend on that order. With A
                    // following B and B following C, the order A,B,C gives A B's old category,
                    // while B,A,C gives A C's category.
                    if (op.Id != overrideKi.FollowCategoryKeyInfosId)
                    {
                        var followOp = keyInfos.Find(x => x.Id == overrideKi.FollowCategoryKeyInfosId);
                        // If the followed id is not in the list, Category stays as it is, though
                        // KeyOrder has already been overridden.
                        if (followOp != null)
                        {
                            op.Category = followOp.Category;
                        }
                    }
                }
            }
        } 
    }
}
