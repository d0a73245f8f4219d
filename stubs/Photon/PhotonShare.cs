// Stand-in glue (not a Photon type): the files in which the Photon and Photon Chat stand-ins share their servers with other processes, beside the PlayFab server's file, and the lock under which they and the PlayFab stand-in change a shared file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ExitGames.Client.Photon;

internal static class PhotonShare
{
    /// <summary>This process among the ones sharing the files.</summary>
    internal static readonly string Client = Guid.NewGuid().ToString("N").Substring(0, 12);

    /// <summary>The file of that name beside the PlayFab server's state file: devices that name one FURFIGHT_SERVER file share it.</summary>
    internal static string PathOf(string name)
    {
        return Path.Combine(Path.GetDirectoryName(PlayFab.Internal.PlayFabServer.StatePath), name);
    }

    /// <summary>Holds the file alone (other processes wait), hands change its text ("" when new) and writes back what change returns, unless null or the same.</summary>
    internal static void Update(string path, Func<string, string> change)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        for (int tries = 0; ; tries++)
        {
            FileStream file;
            try
            {
                file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException) when (tries < 5000)
            {
                Thread.Sleep(1);
                continue;
            }
            using (file)
            {
                var bytes = new byte[file.Length];
                int read = 0;
                while (read < bytes.Length) read += file.Read(bytes, read, bytes.Length - read);
                string text = Encoding.UTF8.GetString(bytes);
                string result = change(text);
                if (result == null || result == text) return;
                byte[] written = Encoding.UTF8.GetBytes(result);
                file.SetLength(0);
                file.Write(written, 0, written.Length);
                return;
            }
        }
    }

    /// <summary>The properties other processes can have: string keys with values of the System types, as "Type:text".</summary>
    internal static Dictionary<string, string> Encode(Hashtable properties)
    {
        var encoded = new Dictionary<string, string>();
        foreach (var pair in properties)
        {
            if (pair.Key is string key && pair.Value is IConvertible && pair.Value.GetType().Namespace == "System")
            {
                encoded[key] = pair.Value.GetType().Name + ":" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
        }
        return encoded;
    }

    /// <summary>Puts into properties the keys that changed from before to now (a key gone is removed); what changed, as SetCustomProperties takes it.</summary>
    internal static Hashtable TakeChanges(Hashtable properties, Dictionary<string, string> before, Dictionary<string, string> now)
    {
        before = before ?? new Dictionary<string, string>();
        var changed = new Hashtable();
        foreach (var pair in now)
        {
            string was, value = pair.Value;
            if (before.TryGetValue(pair.Key, out was) && was == value) continue;
            int colon = value.IndexOf(':');
            changed[pair.Key] = Convert.ChangeType(value.Substring(colon + 1), Type.GetType("System." + value.Substring(0, colon)), CultureInfo.InvariantCulture);
        }
        foreach (string key in before.Keys)
        {
            if (!now.ContainsKey(key) && properties.ContainsKey(key)) changed[key] = null;
        }
        PhotonNetwork.MergeProperties(properties, changed);
        return changed;
    }
}
