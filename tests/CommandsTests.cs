/*
 * Checks that the Konektivita, Navrhy and Nastaveni commands take Enabled from the KonektivitaExt
 * state, which lives in the static field m_enableState and so is shared by every extension
 * instance. That field outlives a test, so ResetExtension writes it by reflection and each test
 * can start and end at a known state.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using VeldadexB;
using Xunit;

namespace Koner.Tests
{
    public class CommandsTests
    {
        private static void ResetExtension(esriExtensionState state)
        {
            // The field is static, so the target object is null; the literal 0 that callers pass
            // converts to the enum's zero member.
            typeof(KonektivitaExt).GetField("m_enableState", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, state);
        }

        [Fact]
        public void CommandsFollowTheExtensionState()
        {
            using (var place = new Workplace())
            {
                var app = place.Open();
                var commands = new ESRI.ArcGIS.ADF.BaseClasses.BaseCommand[] { new Konektivita(), new Navrhy(), new Nastaveni() };
                foreach (var command in commands)
                    command.OnCreate(app);
                var extension = new KonektivitaExt();
                object hook = app;
                extension.Startup(ref hook);
                // Resetting after Startup makes the first check start from the zero state,
                // whatever Startup stored in the shared field.
                ResetExtension(0);

                Assert.All(commands, c => Assert.False(c.Enabled));
                extension.State = esriExtensionState.esriESEnabled;
                Assert.All(commands, c => Assert.True(c.Enabled));
                extension.State = esriExtensionState.esriESDisabled;
                Assert.All(commands, c => Assert.False(c.Enabled));
                Assert.Equal(esriExtensionState.esriESDisabled, extension.State);
            }
        }

        [Fact]
        public void UnavailableExtensionRefusesToBeEnabled()
        {
            ResetExtension(esriExtensionState.esriESUnavailable);
            var extension = new KonektivitaExt();
            Assert.Throws<COMException>(() => extension.State = esriExtensionState.esriESEnabled);
            Assert.Equal(esriExtensionState.esriESUnavailable, extension.State);
            Assert.False(new Konektivita().Enabled);
            // Puts the shared field back to zero so the other test is not left with an unavailable
            // extension.
            ResetExtension(0);
        }
    }
}
