// Stand-in for the Norvivex video bar, run as a program: listens on 127.0.0.1 at the port given
// (0 picks a free one), starts from values.json beside it, and takes "type id value" lines on its
// console as changes made on the bar itself.
using System;
using System.IO;
using System.Threading;

namespace NorvivexDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            VideoBar bar = new VideoBar(VideoBar.Load(Path.Combine(AppContext.BaseDirectory, "values.json")));
            Console.WriteLine("Video bar stand-in listening on 127.0.0.1:" + bar.Start(port));

            string line;
            while ((line = Console.ReadLine()) != null)
                if (!bar.Command(line)) Console.WriteLine("usage: type id value (a known type and id)");
            // Without a console (run in the background) it goes on serving.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
