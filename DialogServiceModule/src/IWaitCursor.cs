/*
 * Shows a wait cursor in two ways: Show and ShowConstant.
 */
namespace DaldaLia.M5.Desktop
{
    public interface IWaitCursor
    {
        void Show();
        void ShowConstant();
    }
}
