using System;
using System.Collections.Generic;
using System.IO;
using AndroidStandIn;
using FlashLightApp.Droid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlashLightApp.Tests
{
    /// <summary>Starts the app on the phone stand-in, with its database in a folder of the test's own.</summary>
    public abstract class PhoneTest : IDisposable
    {
        private readonly List<Phone> phones = new List<Phone>();

        protected PhoneTest()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
        }

        private StringWriter screen;

        protected Phone Phone { get; private set; }

        /// <summary>Starts the app and returns its first screen.</summary>
        protected string Start(int sdk = 28, bool offline = false, params string[] deniedPermissions)
        {
            screen = new StringWriter();
            Phone = Phone.Start(new[] { typeof(MainActivity).Assembly }, screen, sdk, offline, deniedPermissions);
            phones.Add(Phone);
            return screen.ToString();
        }

        /// <summary>Types the touches and returns what the phone printed for them.</summary>
        protected string Run(params string[] lines)
        {
            var printed = screen.ToString().Length;
            foreach (var line in lines)
            {
                Phone.Run(line);
            }
            return screen.ToString().Substring(printed);
        }

        public void Dispose()
        {
            phones.ForEach(phone => phone.Dispose());
            MainActivity.isDebug = false;
        }
    }
}
