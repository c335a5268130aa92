/*
 * Serves a browser control console over HTTP. The constructor loads page templates from Unity
 * resources and starts a WebServer on the ControlPanelPort setting, with OnRequested as the
 * responder. Each client is keyed by a hash of its IP address text. A "login" query with the right
 * password issues a random session key. Any other query must echo that key within m_maxDead
 * minutes, and each key is accepted only once, after which a new key is issued and sent at the
 * front of the reply. Console output reaches a bounded line buffer through SendLine, and the
 * "clearConsole" query returns that buffer as escaped HTML.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Security;

public class ControlPanel : ConsoleConnectionAbstract, IConsoleServer // online console
{
    private WebServer m_webserver;
    /// <summary>
    /// Session record: the key the browser must send back, and when it was issued, which the expiry
    /// check measures from.
    /// </summary>
    struct ConnectionDetails
    {
        public string sesKey;
        public DateTime timeStamp;
    }

    private const int m_maxDead = 5; //in minutes

    private const int m_maxStoredLines = 1000;

    /// <summary>
    /// Templates by name. PrepareResponsePage and PrepareContentPage index this directly, so an
    /// unknown name throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> rawPages = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by the IP hash from OnRequested, so all requests from one address share one session.
    /// </summary>
    private Dictionary<int, ConnectionDetails> connections = new Dictionary<int, ConnectionDetails>();
    /// <summary>
    /// Every key already accepted once. HandleRequest refuses any key found here, so each key
    /// authorises exactly one query.
    /// </summary>
    private List<string> usedKeys = new List<string>();

    private List<string> m_storedLines = new List<string>();

    public ControlPanel()
    {
        //preload static text in pages
        if (rawPages.Count == 0)
        {
            rawPages.Add("sessionCheckExpired", ResourcePage("sessionCheckExpired"));
            rawPages.Add("refresh", ResourcePage("refresh"));
            rawPages.Add("login", ResourcePage("login"));
            rawPages.Add("panel", ResourcePage("panel"));
        }

        m_webserver = new WebServer(OnRequested, string.Format("http://*:{0}/", GamePrefs.GetInt(EnumGamePrefs.ControlPanelPort)));
        m_webserver.Run();
    }

    private ConnectionDetails CreateNewSessionConnection()
    {
        int dynamicCount = 32;
        byte[] seedBytes = new byte[4];
        RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
        provider.GetBytes(seedBytes);
        string chars = "QWERTYUIOPLKJHGFDSAZXCVBNMqwertyuioplkjhgfdsazxcvbnm1234567890";

        // Four random bytes seed System.Random. It then picks each of the 32 characters from the
        // 62 letters and digits in chars.
        int seed = BitConverter.ToInt32(seedBytes, 0);
        var rand = new System.Random(seed);
        return new ConnectionDetails
        {
            sesKey = new String(Enumerable.Repeat(chars, dynamicCount).Select(s => s[rand.Next(s.Length)]).ToArray()),
            timeStamp = System.DateTime.Now
        };
    }

    public void Disconnect()
    {
        // Because the field is set to null afterwards, a second call does nothing.
        if (m_webserver != null)
        {
            m_webserver.Stop();
        }
        m_webserver = null;
    }

    private string OnRequested(HttpListenerRequest request)
    {
        // Two clients behind the same address get the same hash and therefore the same entry in
        // connections.
        int hash = request.RemoteEndPoint.Address.ToString().GetHashCode();

        string rawResponse = string.Empty;

        rawResponse += HandleRequest(request.Url.ToString(), hash, request);

        return rawResponse;
    }

    public override void SendLines(List<string> _output)
    {
        foreach(string line in _output)
        {
            SendLine(line);
        }
    }

    public override void SendLine(string _text)
    {
        // Shares the lock with SendResponse, so appending a line and reading the buffer for
        // clearConsole never overlap.
        lock (m_storedLines)
        {
            // With 1000 lines stored, adding the 1001st first drops index 0, so the count stays at
            // 1000.
            if (m_storedLines.Count >= m_maxStoredLines)
            {
                m_storedLines.RemoveAt(0);
            }
            m_storedLines.Add(_text);
        }
    }

    public override void SendLog(string _msg, string _trace, LogType _type)
    {
        if( IsLogLevelEnabled(_type) )
        {
            SendLine(_msg);
        }
    }

    public override string GetDescription()
    {
        return "SdtdConsole";
    }

    private string HandleRequest(string url, int hash, HttpListenerRequest sentUrl)
    {
        string[] splittedUrl = url.Split('/');

        string request = splittedUrl[splittedUrl.Length - 1];

        if (request.Contains("favicon.ico"))
            return string.Empty;

        if (request.Contains("query"))
        {
            // The body is parsed as form pairs. If it has no "query" key the indexer throws, and
            // WebServer answers with status 500.
            Dictionary<string, string> command = ParseResponseString(new System.IO.StreamReader(sentUrl.InputStream, sentUrl.ContentEncoding).ReadToEnd());

            string query = command["query"];
            lock (connections)
            {
                // Checks run in order: entry exists, cookie matches, age at most 5 minutes, key
                // unused. For a key issued at 10:00, a query at 10:04 passes, but one at 10:06
                // (TotalMinutes 6) fails.
                if (connections.ContainsKey(hash))
                {
                    if (command.ContainsKey("cookie"))
                    {
                        if (command["cookie"] == connections[hash].sesKey)
                        {
                            if ((DateTime.Now - connections[hash].timeStamp).TotalMinutes <= m_maxDead)
                            {
                                if (!usedKeys.Contains(connections[hash].sesKey))
                                {
                                    // The key is retired and replaced before the query runs. The
                                    // reply is "newKey_body", so the browser must send newKey next
                                    // time.
                                    usedKeys.Add(connections[hash].sesKey);

                                    connections[hash] = CreateNewSessionConnection();

                                    return connections[hash].sesKey + "_" + SendResponse(command, hash);
                                }
                            }
                        }
                        // Reached when a cookie was sent but any later check failed. The session
                        // is dropped, so the user must log in again. A request with no cookie
                        // leaves the entry in place.
                        connections.Remove(hash);
                    }
                }
            }
            // A login attempt is allowed in any session state. Every other failure gets the login
            // page with a "sessionCheckExpired:" prefix.
            if( query == "login" )
            {
                return SendConsoleText( command, hash );
            }
            return "sessionCheckExpired:" + PrepareResponsePage("login", hash);
        }
        else
        {
            return PrepareResponsePage("sessionCheckExpired", hash);
        }
    }

    private string SendConsoleText( Dictionary<string, string> response, int hash )
    {
        // The right password creates or replaces this address's session and returns "key_" with
        // nothing after it. A wrong password removes any existing session.
        if (response["password"] == GamePrefs.GetString( EnumGamePrefs.ControlPanelPassword ))
        {
            lock (connections)
            {
                if (connections.ContainsKey(hash))
                {
                    connections[hash] = CreateNewSessionConnection();
                }
                else
                {
                    connections.Add(hash, CreateNewSessionConnection());
                }
            }
            return connections[hash].sesKey + "_";
        }
        else
        {
            lock (connections)
            {
                if (connections.ContainsKey(hash))
                {
                    connections.Remove(hash);
                }
            }
            return "wrongPassword";
        }
    }

    private string ResourcePage(string resource)
    {
        // If the resource is missing, `as` yields null and reading text throws, which aborts the
        // constructor.
        TextAsset asset = Resources.Load("ServerWebAdmin/" + resource) as TextAsset;
        return asset.text;
    }

    private string SendResponse(Dictionary<string, string> response, int hash)
    {
        if (response["query"] == "command")
        {
            if (response["command"] == "refresh")
            {
                return PrepareResponsePage("refresh", hash);
            }
            else
            {
                return string.Empty;
            }
        }
        else if (response["query"] == "entCommand")
        {
            // The command runs asynchronously with this panel passed as the connection. The reply
            // is empty, and buffered lines are fetched later with clearConsole.
            SdtdConsole.Instance.ExecuteAsync(response["entCommand"], this);
            return string.Empty;
        }
        else if (response["query"] == "clearConsole")
        {
            // Returns the whole buffer without emptying it. Each line is HTML-escaped and followed
            // by <br>, so "a<b" becomes "a&lt;b<br>".
            string list = string.Empty;
            lock (m_storedLines)
            {
                foreach (string line in m_storedLines)
                {
                    list += SecurityElement.Escape(line) + "<br>";
                }

            }
            return list;
        }
        else
        {
            // Any other query value is put inside a quoted script call. For example, "status"
            // gives "resizeInfoPage('status');" in the panel page.
            return PrepareContentPage("content", "resizeInfoPage('" + response["query"] + "');");
        }
    }

    private string PrepareWaitingServerMessages()
    {
        return string.Empty;
    }

    //preparing response to browser page requests
    private string PrepareContentPage(string page, string script)
    {
        return rawPages["panel"].Replace("%page%", page).Replace("%additionalInfo%", script);
    }

    //preparing response to browser page requests
    private string PrepareResponsePage(string page, int chatHash)
    {
        // %playerId% receives the IP hash, so a hash of -12345 is written as "-12345".
        string panel = rawPages[page].Replace("%gameName%", GamePrefs.GetString(EnumGamePrefs.GameName)).Replace("%gameHost%", GamePrefs.GetString(EnumGamePrefs.ServerName)).Replace("%playerId%", chatHash.ToString());

        return panel;
    }

    private Dictionary<string, string> ParseResponseString(string response)
    {
        Dictionary<string, string> entries = new Dictionary<string, string>();

        // Keys are taken as written and only values are URL-decoded, so "a=1&b=x%20y" gives a:"1"
        // and b:"x y". A repeated key makes Add throw ArgumentException, a pair with no '=' throws
        // IndexOutOfRangeException, and text after a second '=' is dropped.
        string[] splitRaw = response.Split('&');

        foreach (string raw in splitRaw)
        {
            string key = raw.Split('=')[0];
            string value = WebUtility.UrlDecode(raw.Split('=')[1]);

            entries.Add(key, value);
        }
        return entries;
    }

    private string GetRawCode(string code)
    {
        return rawPages[code];
    }

    private string GetJqueryRawCode(string code)
    {
        // Only "jquery.js" is recognised, and PrepareWaitingServerMessages returns an empty string
        // for it.
        switch (code)
        {
            case "jquery.js": return PrepareWaitingServerMessages();
            default: return string.Empty;
        }
    }

    private string GetLog4jRawCode(string code)
    {
        switch (code)
        {
            case "log4javascript.js": return PrepareContentPage("log4j", "log4javascript");
            default: return string.Empty;
        }
    }
}
