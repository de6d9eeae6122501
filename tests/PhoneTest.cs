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

        protected StringWriter Screen { get; private set; }

        protected Phone Start(int sdk = 28, params string[] deniedPermissions)
        {
            Screen = new StringWriter();
            var phone = Phone.Start(new[] { typeof(MainActivity).Assembly }, Screen, sdk, deniedPermissions);
            phones.Add(phone);
            return phone;
        }

        public void Dispose()
        {
            phones.ForEach(phone => phone.Dispose());
            MainActivity.isDebug = false;
        }
    }
}
