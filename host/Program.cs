// The start: a console host doing Unity's part. It starts the server stand-ins, loads the lobby
// scene and runs the frame loop, taking one command from standard input between frames until
// `quit` or the end of the input.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

static class Program
{
    static void Main()
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Host.Start();
        while (true)
        {
            if (lines.TryTake(out string line))
            {
                if (!Host.Execute(line))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                Host.Execute("quit");
                break;
            }
            Host.Frame();
        }
    }
}
