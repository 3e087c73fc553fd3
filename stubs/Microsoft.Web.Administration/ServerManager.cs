// Stand-in for IIS (Microsoft.Web.Administration): IIS is a host program and is not rebuilt here.
// The sites and their states live in a plain text file, "Name State" a line, whose path the
// IisSitesFile setting gives, so that a stop made through one ServerManager is seen by the next.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Started,
        Stopped
    }

    public class ServerManager : IDisposable
    {
        internal static string SitesFile => ConfigurationManager.AppSettings["IisSitesFile"];

        public List<Site> Sites { get; } = File.Exists(SitesFile)
            ? File.ReadAllLines(SitesFile).Where(l => l.Trim().Length > 0).Select(l => l.Trim().Split(' ')).Select(p => new Site(p[0], (ObjectState)Enum.Parse(typeof(ObjectState), p[1]))).ToList()
            : new List<Site>();

        // The sites file is read whole above and written whole by Site, so nothing stays open.
        public void Dispose() { }
    }

    public class Site
    {
        internal Site(string name, ObjectState state)
        {
            Name = name;
            State = state;
        }

        public string Name { get; }

        public ObjectState State { get; private set; }

        public void Start() => Save(ObjectState.Started);

        public void Stop() => Save(ObjectState.Stopped);

        private void Save(ObjectState state)
        {
            State = state;
            var lines = File.ReadAllLines(ServerManager.SitesFile).Select(l => l.Trim().Split(' ')[0] == Name ? Name + " " + state : l);
            File.WriteAllLines(ServerManager.SitesFile, lines);
        }
    }
}
