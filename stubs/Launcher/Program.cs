// Stand-in for the phone's launcher: it starts the app found beside it, as a phone starts an
// installed app, then takes one touch a line from standard input and prints the screen after each.
// Options: --sdk N (the Android API level, 28 by default), --deny PERMISSION (may be repeated),
// --offline (adverts fail to load).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AndroidStandIn;

var sdk = 28;
var denied = new List<string>();
for (var i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--sdk")
    {
        sdk = int.Parse(args[i + 1]);
    }
    else if (args[i] == "--deny")
    {
        denied.Add(args[i + 1]);
    }
}

var installed = Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Select(Assembly.LoadFrom);
using var phone = Phone.Start(installed, Console.Out, sdk, args.Contains("--offline"), denied.ToArray());
string line;
while (!phone.Finished && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    phone.Run(line);
}
