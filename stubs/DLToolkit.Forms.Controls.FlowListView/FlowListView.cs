// Stand-in for DLToolkit.Forms.Controls.FlowListView (not served by any registry here): the app calls Init but uses no FlowListView control, so Init does nothing.
namespace DLToolkit.Forms.Controls
{
    public static class FlowListView
    {
        public static void Init()
        {
        }
    }
}
