// Stand-in for Microsoft Word's executable: opens the document named on the command line and loads the add-in.
namespace WordStandIn
{
    static class Program
    {
        [System.STAThread]
        static void Main(string[] args)
        {
        }
    }
}
