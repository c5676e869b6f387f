/*
 * State for a fragment shown as one pager page: its index, its loading flag and whether it is the
 * visible page.
 */
namespace VELSANIA.UI
{
    public interface IPageableFragment
    {
        int Position { get; set; }
        bool IsLoading { get; set; }
        bool IsCurrentPage { get; set; }
    }
}
