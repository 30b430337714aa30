/*
 * Carries one printed ticket detail: an item and its point text.
 */
namespace Assets.scripts.Print
{
    public class PrintItems
    {
        public string Item { get; set; }

        public string Point { get; set; }
    }
}
