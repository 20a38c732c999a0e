// Stand-in for the phone: see TextDevice.cs.
namespace AndroidDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
