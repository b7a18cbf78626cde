/*
 * PosHost: plays the point-of-sale program's part and no more. It reads one command per line
 * (from the file given as first argument, else from standard input), calls the library's public
 * API as the POS does, and prints each reply's fields. "help" lists the commands.
 */
using FaceRecognition;
using FaceRecognition.Model.WXFrog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PosHost
{
    internal static partial class Program
    {
        /// <summary>
        /// Maps each command word to its handler. The handler gets the words after the command and
        /// the key=value pairs parsed from them.
        /// </summary>
        private static readonly Dictionary<string, Action<string[], Dictionary<string, string>>> Commands = new Dictionary<string, Action<string[], Dictionary<string, string>>>();
        /// <summary>
        /// Shared by all device commands. It stays null until the "manager" or "settings" command
        /// assigns it.
        /// </summary>
        private static FaceManagerBase manager;

        /// <summary>
        /// STA threading is required for the WinForms dialogs and Application.OpenForms that some
        /// commands use.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // The Add*Commands partial methods fill Commands before any input is read. A later
            // registration of the same key would replace an earlier one.
            AddDeviceCommands();
            AddNativeCommands();
            AddPlatformCommands();
            AddCameraCommands();
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                // Splitting on spaces means a value cannot contain a space. A command that needs
                // spaced text rejoins its words itself.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string[] rest = words.Skip(1).ToArray();
                Dictionary<string, string> pairs = new Dictionary<string, string>();
                // Pair words stay in rest as well, so positional commands see them too. The key
                // ends at the first '=', so a=b=c gives key a and value b=c. When a key repeats,
                // the last value wins.
                foreach (string word in rest.Where(w => w.Contains("=")))
                {
                    pairs[word.Substring(0, word.IndexOf('='))] = word.Substring(word.IndexOf('=') + 1);
                }
                Action<string[], Dictionary<string, string>> command;
                // An unknown command is handled like help: it lists the registered keys instead of
                // failing.
                if (words[0] == "help" || !Commands.TryGetValue(words[0], out command))
                {
                    Console.WriteLine("commands: " + string.Join(" ", Commands.Keys));
                    continue;
                }
                try
                {
                    // Any exception from a command is printed and the loop moves on to the next
                    // line, so one bad line does not end the run.
                    command(rest, pairs);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.Message);
                }
            }
            return 0;
        }

        static partial void AddDeviceCommands();
        static partial void AddNativeCommands();
        static partial void AddPlatformCommands();
        static partial void AddCameraCommands();

        /// <summary>Prints the fields of an object, one per line, nested objects as JSON.</summary>
        internal static void Print(object reply)
        {
            if (reply == null)
            {
                Console.WriteLine("  (null)");
                return;
            }
            // Public properties are printed first, then public fields, each in the order
            // reflection returns them.
            foreach (var member in reply.GetType().GetProperties().Cast<System.Reflection.MemberInfo>().Concat(reply.GetType().GetFields()))
            {
                object value = member is System.Reflection.PropertyInfo ? ((System.Reflection.PropertyInfo)member).GetValue(reply) : ((System.Reflection.FieldInfo)member).GetValue(reply);
                // Decimal and other non-primitive structs are not "plain", so they go through
                // JSON. For example, 12.5m prints as 12.5.
                bool plain = value == null || value is string || value.GetType().IsPrimitive;
                Console.WriteLine("  " + member.Name + ": " + (plain ? value : JsonConvert.SerializeObject(value)));
            }
        }
    }
}
