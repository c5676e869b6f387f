namespace VELSANIA.Core.ResourcesData.Mock
{
    #region IMockObject

    // Object for returned as Json Test mock file;
    // IMockObject
    //  +------ MockContainer(*)
    //  +------ RichedObject(*)
    //                +------MockKeyValue(*)
    //                           +------MockKeyInfo (*)
    //  +------MockTreenode(*)
    //  +------Dictionary<string,string>, NameValueCollection
    // (*) = Can Generic it. usefull for hiding secrecu
    public interface IMockObject
    {
        /// <summary>
        /// nullIfEmpty defaults to false, so a call with no argument does not ask for null on an
        /// empty object.
        /// </summary>
        string ToJson(bool nullIfEmpty = false);
    }

    #endregion IMockObject
}
