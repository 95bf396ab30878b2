/*
 * The start: stands in for the Unity player. Builds the scene, then reads one command a line from
 * standard input until quit, the end of input or Application.Quit.
 */
using System;

namespace UnityPlayer
{
    public static class Program
    {
        public static void Main(string[] aArgs)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            PlayerHost tHost = new PlayerHost(Console.Out);
            tHost.Start();

            string tLine;
            while ((tLine = Console.ReadLine()) != null)
            {
                if (!tHost.Execute(tLine))
                    break;
            }
        }
    }
}
