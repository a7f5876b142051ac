/*
 * Runs CheckListServer on a free loopback port, serving examples/checklists.json, and checks that
 * getCheckList parses its two entries. With the server stopped, the same call returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CheckListBuilder.Classi;
using CheckListBuilder.Classi.db;
using Xunit;

namespace CheckListBuilder.Tests
{
    public class ServerTest
    {
        [Fact]
        public void LElencoArrivaDalServerENullSenzaServer()
        {
            // Port 0 asks the system for a free port, and the listener is stopped so the HTTP
            // server can bind it.
            TcpListener libera = new TcpListener(IPAddress.Loopback, 0);
            libera.Start();
            int porta = ((IPEndPoint)libera.LocalEndpoint).Port;
            libera.Stop();
            string elenco = Path.Combine(AppContext.BaseDirectory, "../../../../../examples/checklists.json");
            // The address is set before any request so the client reaches this port.
            GlobalClass.IndirizzoServer = "http://127.0.0.1:" + porta;

            HttpListener server = CheckListServer.Server.Start(elenco, porta);
            List<CheckList> lista = new CheckListWebRequest().getCheckList();
            // Stopping the server here leaves nothing listening for the last call.
            server.Stop();

            Assert.Equal(2, lista.Count);
            CheckList prima = lista[0];

            Assert.Equal(("13122026090000", "Ispezione del furgone", 1, new DateTime(2026, 12, 13, 9, 0, 0), true), (prima.IdDocumento, prima.DescrizioneCheckList, prima.Numero, prima.Data, prima.MacchinaFunzionante));
            // An unreachable server yields null rather than an exception.
            Assert.Null(new CheckListWebRequest().getCheckList());
        }
    }
}
