// Two hosts started as processes play a network game over TCP on 127.0.0.1, driven through
// their standard input; each screen is read from `show`, polled until it holds what is expected.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        /// <summary>A host started as a process in a data folder of its own, driven through its standard input.</summary>
        internal sealed class Peer : IDisposable
        {
            readonly Process process;
            readonly List<string> lines = new List<string>();
            internal readonly string dir = Path.Combine(Path.GetTempPath(), "game-net-" + Guid.NewGuid().ToString("N"));

            public Peer(int seed)
            {
                Directory.CreateDirectory(dir);
                ProcessStartInfo start = new ProcessStartInfo("dotnet")
                {
                    RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = dir
                };
                start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
                start.ArgumentList.Add("--seed");
                start.ArgumentList.Add(seed.ToString());
                start.Environment["GAME_DATA_DIR"] = dir;
                process = Process.Start(start);
                process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                process.BeginOutputReadLine();
            }

            public void Send(params string[] commands)
            {
                foreach (string c in commands)
                {
                    process.StandardInput.WriteLine(c);
                }
                process.StandardInput.Flush();
            }

            /// <summary>Sends `poke` (if any) and `show` until the screen matches the pattern (. spans lines); returns that screen.</summary>
            public string Until(string pattern, string poke = null)
            {
                string last = "(none)";
                for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 25;)
                {
                    int mark;
                    lock (lines) mark = lines.Count;
                    if (poke != null)
                    {
                        Send(poke);
                    }
                    Send("show");
                    for (Stopwatch shown = Stopwatch.StartNew(); shown.Elapsed.TotalSeconds < 3; Thread.Sleep(50))
                    {
                        lock (lines)
                        {
                            int end = lines.FindIndex(mark, l => l.StartsWith("camera "));
                            if (end >= 0)
                            {
                                last = string.Join("\n", lines.Skip(mark).Take(end - mark + 1));
                                break;
                            }
                        }
                    }
                    if (Regex.IsMatch(last, pattern, RegexOptions.Singleline))
                    {
                        return last;
                    }
                    Thread.Sleep(100);
                }
                throw new Xunit.Sdk.XunitException("timed out waiting for /" + pattern + "/; last screen:\n" + last);
            }

            /// <summary>Types quit and closes the input; true when the host ended by itself, else it is killed.</summary>
            public bool Quit()
            {
                try
                {
                    Send("quit");
                    process.StandardInput.Close();
                }
                catch (IOException)
                {
                }
                if (!process.WaitForExit(5000))
                {
                    process.Kill();
                    return false;
                }
                return true;
            }

            public void Dispose()
            {
                if (!process.HasExited)
                {
                    Quit();
                }
                process.Dispose();
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        static string Cell(string screen, string pawn)
        {
            return Regex.Match(screen, Regex.Escape(pawn) + " (\\d\\d)").Groups[1].Value;
        }

        /// <summary>Touches the pawn until it leaves its cell (the touch counts once the throw is scored); returns the new cell.</summary>
        static string Move(Peer peer, string pawn, string from)
        {
            return Cell(peer.Until(Regex.Escape(pawn) + " (?!" + from + ")\\d\\d", "touch " + pawn), pawn);
        }

        /// <summary>Opens network play and gives the player's name, up to the server selection panel.</summary>
        static void ToServerSelection(Peer peer, string name)
        {
            peer.Send("click startUpPanel OnPlaywithNetworkButtonClick");
            peer.Until("panel playerNamePanel");
            peer.Send("set playerNameInputField " + name, "click playerNamePanel OnOkButtonClick");
            peer.Until("panel serverSelectionPanel");
        }

        // A created server is announced on the local network; the join panel lists it and its item joins it.
        [Fact]
        public void JoinPanelListsACreatedServerAndItsItemJoinsIt()
        {
            using (Peer server = new Peer(3))
            using (Peer client = new Peer(4))
            {
                ToServerSelection(server, "Cy");
                ToServerSelection(client, "Di");
                server.Send("click serverSelectionPanel OnCreateButtonClick");
                server.Until("panel createServerPanel");
                // The game's port (23720) on both sides: a listed server is joined at the joining side's port.
                server.Send("click istoNetworkManager OnCreateServerButtonClick");
                server.Until("panel playerListPanel");

                client.Send("click serverSelectionPanel OnJoinButtonClick");
                string address = Regex.Match(client.Until("panel joinServerPanel \\S+=\"Join Cy\""), "(\\S+)=\"Join Cy\"").Groups[1].Value;
                client.Send("click istoNetworkManager OnJoinServerButtonClick " + address);

                client.Until("panel joinplayerListPanel [^\\n]*Cy  Created Server[^\\n]*Di  Connected To Server");
                server.Until("panel playerListPanel [^\\n]*Cy  Created Server[^\\n]*Di  Connected To Server");
            }
        }

        [Fact]
        public void TwoHostsJoinAtLoopbackAndPlayEachOthersMoves()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (Peer server = new Peer(1))
            using (Peer client = new Peer(2))
            {
                ToServerSelection(server, "Ann");
                ToServerSelection(client, "Bob");
                server.Send("click serverSelectionPanel OnCreateButtonClick");
                server.Until("panel createServerPanel");
                server.Send("set createServerPort " + port, "click istoNetworkManager OnCreateServerButtonClick");
                server.Until("panel playerListPanel .*Wait For 2 Players");

                client.Send("click serverSelectionPanel OnJoinButtonClick");
                client.Until("panel joinServerPanel");
                client.Send("set joinServerIpAddress 127.0.0.1", "set joinServerPortNumber " + port,
                    "click istoNetworkManager OnJoinServerButtonClick");

                // Both lobbies list both names; the server's pawns, made before the join, are replayed.
                client.Until("panel joinplayerListPanel [^\\n]*Ann  Created Server[^\\n]*Bob  Connected To Server.*playerOne#0 53");
                server.Until("panel playerListPanel [^\\n]*Ann  Created Server[^\\n]*Bob  Connected To Server");

                // The lobbies close; the seat sent to the client alone is playerTwo (its camera, its name first).
                server.Until("^(?!.*playerListPanel).*playerNamesText0=\"Ann\" playerNamesText1=\"Bob\".*panel spinPanel [^\\n]*playerName=\"Ann\".*camera gameCamera0");
                client.Until("^(?!.*playerListPanel)(?!.*panel spinPanel).*playerImages0\\[playerTwo\\] playerNamesText0=\"Bob\".*log \"Ann's  Tern..\".*playerTwo#0 35.*camera gameCamera1");

                // The server throws and moves until the turn passes (a 4 or 8 throws again); the client follows each move.
                string cell = "53";
                do
                {
                    server.Until("panel spinPanel");
                    server.Send("click spinPanel OnSpinButtonClick");
                    cell = Move(server, "playerOne#0", cell);
                    client.Until("playerOne#0 " + cell);
                }
                while (!Regex.IsMatch(server.Until("crown 35|panel spinPanel"), "crown 35"));
                client.Until("panel spinPanel [^\\n]*playerName=\"Bob\".*log \"Bob's Tern..\"");
                server.Until("^(?!.*panel spinPanel).*log \"Bob's Tern..\"");

                // The client's own pawns and cowries are its to throw and move (isMine there); the server sees the move.
                client.Send("click spinPanel OnSpinButtonClick");
                string clientCell = Move(client, "playerTwo#0", "35");
                Assert.Equal(cell, Cell(server.Until("playerTwo#0 " + clientCell), "playerOne#0"));

                // Going home on the client tells the server, and the client is back at the menu.
                client.Send("click gamePlayPanel OnHomeButtonClick");
                server.Until("alertMsg=\"Bob Disconnected\\.\\.\\.\\.!\".*toastMessage=\"Bob Leave Game\\.\\.\\.!\"");
                client.Until("panel startUpPanel");
            }
        }
    }
}
