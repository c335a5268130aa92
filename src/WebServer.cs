/*
 * Wraps HttpListener so that each request is answered by a single callback that returns a string.
 * Run starts a thread-pool loop that blocks in GetContext and hands each request to its own
 * thread-pool item. That item calls the responder and writes the result as UTF-8 text/html.
 * Responder exceptions are logged and answered with status 500. After Stop, the listener stops and
 * the outer catch silently ends the loop, so responders may run concurrently until then.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;

public class WebServer
{
    private readonly HttpListener _listener = new System.Net.HttpListener();
    private readonly Func<HttpListenerRequest, string> _responderMethod;

    /// <summary>
    /// Throws NotSupportedException where HttpListener is unavailable, and ArgumentException for
    /// null or empty prefixes or a null responder. Listening starts here, before Run.
    /// </summary>
    public WebServer(string[] prefixes, Func<HttpListenerRequest, string> method)
    {
        if (!System.Net.HttpListener.IsSupported)
        {
            throw new NotSupportedException("WebServer");
        }

        if (prefixes == null || prefixes.Length == 0)
        {
            throw new ArgumentException("Bogus prefixes array");
        }

        if ((object)method == null)
        {
            throw new ArgumentException("Bogus responde method");
        }

        foreach (string s in prefixes)
        {
            _listener.Prefixes.Add(s);
        }

        _responderMethod = method;
        _listener.Start();
    }

    public WebServer(Func<HttpListenerRequest, string> method, params string[] prefixes)
        : this(prefixes, method)
    {
    }

    public void Run()
    {
        ThreadPool.QueueUserWorkItem((o) =>
        {
            try
            {
                // GetContext blocks until a request arrives. Each context is queued separately, so
                // a slow responder does not hold up the next accept.
                while (_listener.IsListening)
                {
                    ThreadPool.QueueUserWorkItem((c) =>
                    {
                        var ctx = c as HttpListenerContext;

                        try
                        {
                            string rstr = _responderMethod(ctx.Request);

                            byte[] buf = Encoding.UTF8.GetBytes(rstr);

                            // The length is counted in UTF-8 bytes rather than characters, so "é"
                            // is one character but two bytes.
                            ctx.Response.ContentLength64 = buf.Length;
                            ctx.Response.ContentType = "text/html";
                            ctx.Response.ContentEncoding = Encoding.UTF8;
                            ctx.Response.OutputStream.Write(buf, 0, buf.Length);
                        }
                        catch (Exception ex)
                        {
                            Log.Exception(ex);
                            // Setting the status can fail once output has started; that failure is
                            // ignored.
                            try { ctx.Response.StatusCode = (int)HttpStatusCode.InternalServerError; } catch { }
                        }
                        finally
                        {
                            // Closing the output stream completes the response, whether the
                            // responder succeeded or failed.
                            ctx.Response.OutputStream.Close();
                        }
                    }, _listener.GetContext());
                }
            }
            catch
            {
            }
        });
    }

    public void Stop()
    {
        _listener.Stop();
        _listener.Close();
    }
}
