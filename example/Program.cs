// The start: runs the game with its stand-ins, reading the player's input from the lines of its
// standard input, and ends when that input ends.
//   press <Component> <Method> [int]  calls that public method on the active component (a click)
//   show                              prints the text of every active Text (the screen)
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            BlockingCollection<string> input = new BlockingCollection<string>();
            new Thread(() =>
            {
                string strLine;
                while ((strLine = Console.ReadLine()) != null)
                {
                    input.Add(strLine);
                }
                input.CompleteAdding();
            }) { IsBackground = true }.Start();

            Host.Start();
            // The first scene: logged in and showing the character selection.
            Host.RunUntil(() => Host.Find<UI.SelectCharacterScreen>() != null);
            Host.Run(1);

            while (!input.IsCompleted)
            {
                string strLine;
                if (!input.TryTake(out strLine))
                {
                    Host.Frame();
                    continue;
                }
                string[] words = strLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 3 && words[0] == "press")
                {
                    Press(words);
                }
                else if (words.Length == 1 && words[0] == "show")
                {
                    Show();
                }
                else if (words.Length > 0)
                {
                    Console.WriteLine("> unknown command: " + strLine);
                }
            }
            Host.Run(2);
            EngineHost.SendApplicationQuit();
            Host.Stop();
            Host.Server.Dispose();
        }

        private static void Press(string[] words)
        {
            Component target = null;
            Host.RunUntil(() =>
            {
                Component[] found = EngineHost.FindActive(words[1]);
                target = found.Length > 0 ? found[0] : null;
                return target != null;
            });
            if (target == null)
            {
                Console.WriteLine("> no active " + words[1]);
                return;
            }
            MethodInfo method = target.GetType().GetMethod(words[2], BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
            {
                Console.WriteLine("> " + words[1] + " has no method " + words[2]);
                return;
            }
            Console.WriteLine("> press " + words[1] + "." + words[2]);
            method.Invoke(target, words.Length > 3 ? new object[] { int.Parse(words[3]) } : null);
            // The screen settles: a new scene loads, a request is answered.
            Host.Run(3);
        }

        private static void Show()
        {
            Console.WriteLine("> screen:");
            foreach (Component component in EngineHost.FindActive("Text"))
            {
                UnityEngine.UI.Text text = (UnityEngine.UI.Text)component;
                if (!string.IsNullOrEmpty(text.text))
                {
                    Console.WriteLine(">   " + text.name + ": " + text.text);
                }
            }
        }
    }
}
