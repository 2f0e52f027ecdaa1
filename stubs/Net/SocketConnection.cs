// Stand-in for the Unity WebSocket wrapper the client relays over (the "simple web sockets" WebSocket class: Connect coroutine, Send/SendString, Receive/ReceiveString polling, error, Close), here over System.Net.WebSockets.ClientWebSocket.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

/// <summary>
/// One WebSocket connection. Connect opens it in the background; frames received are queued in
/// arrival order and taken one at a time by Receive/ReceiveString; sends are queued and go out one
/// at a time in call order. Any failure (refused connection, broken socket, the server closing the
/// connection) sets error; a local Close sets nothing.
/// </summary>
public class SocketConnection
{
    private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(5);

    private readonly Uri url;
    private readonly ClientWebSocket socket = new ClientWebSocket();
    private readonly CancellationTokenSource cancel = new CancellationTokenSource();
    private readonly ConcurrentQueue<byte[]> received = new ConcurrentQueue<byte[]>();
    private readonly Channel<Outgoing> outgoing = Channel.CreateUnbounded<Outgoing>(
        new UnboundedChannelOptions { SingleReader = true, SingleWriter = false });
    private Task running;
    private string lastError;
    private volatile bool opened;
    private int closed;

    public SocketConnection(Uri url)
    {
        if (url == null)
        {
            throw new ArgumentNullException(nameof(url));
        }
        if (url.Scheme != "ws" && url.Scheme != "wss")
        {
            throw new ArgumentException("A WebSocket address must start with ws:// or wss://: " + url, nameof(url));
        }
        this.url = url;
    }

    public SocketConnection(string url)
        : this(new Uri(url))
    {
    }

    /// <summary>
    /// The first failure's message, or null while the connection is healthy.
    /// </summary>
    public string error
    {
        get { return Volatile.Read(ref lastError); }
    }

    /// <summary>
    /// Starts opening the connection at once and returns a coroutine that ends when it is open or
    /// has failed (then error is set), or when Close is called.
    /// </summary>
    public IEnumerator Connect()
    {
        if (running != null)
        {
            throw new InvalidOperationException("SocketConnection.Connect was already called.");
        }
        if (Volatile.Read(ref closed) != 0)
        {
            throw new InvalidOperationException("The SocketConnection is closed.");
        }
        running = Task.Run(RunAsync);
        return WaitUntilOpenOrFailed();
    }

    public void Send(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(nameof(data));
        }
        Enqueue(new Outgoing(WebSocketMessageType.Binary, (byte[])data.Clone()));
    }

    public void SendString(string message)
    {
        if (message == null)
        {
            throw new ArgumentNullException(nameof(message));
        }
        Enqueue(new Outgoing(WebSocketMessageType.Text, Encoding.UTF8.GetBytes(message)));
    }

    /// <summary>
    /// The next received frame's bytes (a text frame as its UTF-8 bytes), or null when none is
    /// waiting.
    /// </summary>
    public byte[] Receive()
    {
        byte[] frame;
        return received.TryDequeue(out frame) ? frame : null;
    }

    /// <summary>
    /// The next received frame decoded as UTF-8 text, or null when none is waiting.
    /// </summary>
    public string ReceiveString()
    {
        byte[] frame = Receive();
        return frame == null ? null : Encoding.UTF8.GetString(frame);
    }

    /// <summary>
    /// Sends what is already queued, then a close frame, without waiting for the server's answer.
    /// A connection still opening is abandoned. Calling it again does nothing.
    /// </summary>
    public void Close()
    {
        if (Interlocked.Exchange(ref closed, 1) != 0)
        {
            return;
        }
        outgoing.Writer.TryWrite(Outgoing.CloseFrame);
        outgoing.Writer.TryComplete();
        if (running == null)
        {
            socket.Dispose();
            return;
        }
        if (!opened)
        {
            cancel.Cancel();
        }
        Task run = running;
        Task.Run(async () =>
        {
            await Task.WhenAny(run, Task.Delay(CloseTimeout)).ConfigureAwait(false);
            cancel.Cancel();
            socket.Dispose();
        });
    }

    private IEnumerator WaitUntilOpenOrFailed()
    {
        while (!opened && error == null && Volatile.Read(ref closed) == 0)
        {
            yield return null;
        }
    }

    private void Enqueue(Outgoing item)
    {
        if (!outgoing.Writer.TryWrite(item))
        {
            Fail("The connection is closed.");
        }
    }

    private async Task RunAsync()
    {
        try
        {
            await socket.ConnectAsync(url, cancel.Token).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            Fail(e);
            outgoing.Writer.TryComplete();
            return;
        }
        opened = true;
        Task sending = SendLoopAsync();
        await ReceiveLoopAsync().ConfigureAwait(false);
        outgoing.Writer.TryComplete();
        await sending.ConfigureAwait(false);
    }

    private async Task ReceiveLoopAsync()
    {
        byte[] buffer = new byte[16 * 1024];
        MemoryStream message = new MemoryStream();
        try
        {
            for (; ; )
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancel.Token).ConfigureAwait(false);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    string reason = string.IsNullOrEmpty(result.CloseStatusDescription) ? string.Empty : ": " + result.CloseStatusDescription;
                    Fail("The server closed the connection (" + result.CloseStatus + ")" + reason);
                    outgoing.Writer.TryWrite(Outgoing.CloseFrame);
                    return;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    received.Enqueue(message.ToArray());
                    message.SetLength(0);
                }
            }
        }
        catch (Exception e)
        {
            Fail(e);
        }
    }

    private async Task SendLoopAsync()
    {
        try
        {
            await foreach (Outgoing item in outgoing.Reader.ReadAllAsync().ConfigureAwait(false))
            {
                if (item.Data == null)
                {
                    if (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseReceived)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, cancel.Token).ConfigureAwait(false);
                    }
                    return;
                }
                await socket.SendAsync(new ArraySegment<byte>(item.Data), item.Type, true, cancel.Token).ConfigureAwait(false);
            }
        }
        catch (Exception e)
        {
            Fail(e);
        }
    }

    private void Fail(Exception e)
    {
        string message = e.Message;
        if (e.InnerException != null && e.InnerException.Message != e.Message)
        {
            message += ": " + e.InnerException.Message;
        }
        Fail(message);
    }

    private void Fail(string message)
    {
        if (Volatile.Read(ref closed) != 0)
        {
            return;
        }
        Interlocked.CompareExchange(ref lastError, message, null);
    }

    private readonly struct Outgoing
    {
        public static readonly Outgoing CloseFrame = new Outgoing(WebSocketMessageType.Close, null);

        public readonly WebSocketMessageType Type;
        public readonly byte[] Data;

        public Outgoing(WebSocketMessageType type, byte[] data)
        {
            Type = type;
            Data = data;
        }
    }
}
