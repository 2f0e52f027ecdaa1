/// <summary>
/// Static relay over one shared SocketConnection, opened by Connect; every call is a no-op while the
/// socket field is null.
/// </summary>
public static class SocketBridge
{
    /// <summary>
    /// Receives the url that was passed to Connect once that connection opens without error.
    /// </summary>
    public delegate void ConnectedHandler(string message);

    public delegate void BinaryMessageHandler(byte[] data);

    public delegate void TextMessageHandler(string message);

    public delegate void ErrorHandler(string error);

    /// <summary>
    /// Raised by PollMessages and Poll once per byte array received while binaryMode is set.
    /// </summary>
    public static event SocketBridge.BinaryMessageHandler OnBinaryMessage;

    /// <summary>
    /// Raised by PollMessages and Poll once per string received while binaryMode is clear.
    /// </summary>
    public static event SocketBridge.TextMessageHandler OnTextMessage;

    /// <summary>
    /// Raised with the connection's error text after the bridge has already closed and dropped the
    /// socket, so a handler sees no open connection.
    /// </summary>
    public static event SocketBridge.ErrorHandler OnError;

    public static event SocketBridge.ConnectedHandler OnConnected = null;

    /// <summary>
    /// Removing a handler that was never added leaves the event unchanged, as with any C# event.
    /// </summary>
    public static void RemoveBinaryHandler(SocketBridge.BinaryMessageHandler handler)
    {
        SocketBridge.OnBinaryMessage -= handler;
    }

    public static void AddBinaryHandler(SocketBridge.BinaryMessageHandler handler)
    {
        SocketBridge.OnBinaryMessage += handler;
    }

    public static void RemoveConnectedHandler(SocketBridge.ConnectedHandler handler)
    {
        SocketBridge.OnConnected -= handler;
    }

    public static void AddConnectedHandler(SocketBridge.ConnectedHandler handler)
    {
        SocketBridge.OnConnected += handler;
    }

    public static void RemoveErrorHandler(SocketBridge.ErrorHandler handler)
    {
        SocketBridge.OnError -= handler;
    }

    public static void AddErrorHandler(SocketBridge.ErrorHandler handler)
    {
        SocketBridge.OnError += handler;
    }

    public static void RemoveTextHandler(SocketBridge.TextMessageHandler handler)
    {
        SocketBridge.OnTextMessage -= handler;
    }

    public static void AddTextHandler(SocketBridge.TextMessageHandler handler)
    {
        SocketBridge.OnTextMessage += handler;
    }

    /// <summary>
    /// Closing and nulling the field also makes a Connect coroutine that is still waiting give up
    /// silently when it resumes, because its identity check no longer matches.
    /// </summary>
    public static void Disconnect()
    {
        if (SocketBridge.socket != null)
        {
            SocketBridge.socket.Close();
        }
        SocketBridge.socket = null;
    }

    /// <summary>
    /// Checks the connection's error text before each send: null or empty counts as no error, while
    /// any text closes the socket, nulls the field and raises OnError, and the data is not sent.
    /// </summary>
    public static void SendBytes(byte[] data)
    {
        if (SocketBridge.socket == null)
        {
            return;
        }
        if (SocketBridge.socket.error != null && SocketBridge.socket.error.Length > 0)
        {
            // The text is copied first because the field is nulled before OnError runs, after
            // which it can no longer be read through the socket.
            string value = SocketBridge.socket.error;
            SocketBridge.socket.Close();
            SocketBridge.socket = null;
            if (SocketBridge.OnError != null)
            {
                SocketBridge.OnError(value);
            }
        }
        else
        {
            SocketBridge.socket.Send(data);
        }
    }

    /// <summary>
    /// Same checks as SendBytes, but sends the string through SendString.
    /// </summary>
    public static void SendText(string message)
    {
        if (SocketBridge.socket == null)
        {
            return;
        }
        if (SocketBridge.socket.error != null && SocketBridge.socket.error.Length > 0)
        {
            string value = SocketBridge.socket.error;
            SocketBridge.socket.Close();
            SocketBridge.socket = null;
            if (SocketBridge.OnError != null)
            {
                SocketBridge.OnError(value);
            }
        }
        else
        {
            SocketBridge.socket.SendString(message);
        }
    }

    /// <summary>
    /// Meant to be called repeatedly; each call first checks for an error exactly as the send
    /// methods do, then drains the messages currently available.
    /// </summary>
    public static void PollMessages()
    {
        if (SocketBridge.socket != null)
        {
            if (SocketBridge.socket.error != null && SocketBridge.socket.error.Length > 0)
            {
                string value = SocketBridge.socket.error;
                SocketBridge.socket.Close();
                SocketBridge.socket = null;
                if (SocketBridge.OnError != null)
                {
                    SocketBridge.OnError(value);
                }
            }
            else
            {
                // Ends when a receive returns null, or when a handler has called Close or Disconnect
                // and so nulled the socket.
                while (SocketBridge.socket != null)
                {
                    // binaryMode decides for the whole pass whether Receive or ReceiveString is
                    // used and which event fires, so one call never mixes the two.
                    if (SocketBridge.binaryMode)
                    {
                        byte[] array = SocketBridge.socket.Receive();
                        if (array == null)
                        {
                            break;
                        }
                        // With no subscriber the message has still been taken from the connection
                        // and is dropped.
                        if (SocketBridge.OnBinaryMessage != null)
                        {
                            SocketBridge.OnBinaryMessage(array);
                        }
                    }
                    else
                    {
                        string text = SocketBridge.socket.ReceiveString();
                        if (text == null)
                        {
                            break;
                        }
                        if (SocketBridge.OnTextMessage != null)
                        {
                            SocketBridge.OnTextMessage(text);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Performs the same error check and drain as PollMessages.
    /// </summary>
    public static void Poll()
    {
        if (SocketBridge.socket != null)
        {
            if (SocketBridge.socket.error != null && SocketBridge.socket.error.Length > 0)
            {
                string value = SocketBridge.socket.error;
                SocketBridge.socket.Close();
                SocketBridge.socket = null;
                if (SocketBridge.OnError != null)
                {
                    SocketBridge.OnError(value);
                }
            }
            else
            {
                while (SocketBridge.socket != null)
                {
                    if (SocketBridge.binaryMode)
                    {
                        byte[] array = SocketBridge.socket.Receive();
                        if (array == null)
                        {
                            break;
                        }
                        if (SocketBridge.OnBinaryMessage != null)
                        {
                            SocketBridge.OnBinaryMessage(array);
                        }
                    }
                    else
                    {
                        string text = SocketBridge.socket.ReceiveString();
                        if (text == null)
                        {
                            break;
                        }
                        if (SocketBridge.OnTextMessage != null)
                        {
                            SocketBridge.OnTextMessage(text);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as Disconnect; calling it when nothing is open only sets the field to null again.
    /// </summary>
    public static void Close()
    {
        if (SocketBridge.socket != null)
        {
            SocketBridge.socket.Close();
        }
        SocketBridge.socket = null;
    }

    /// <summary>
    /// Overload doing the same as SendBytes.
    /// </summary>
    public static void Send(byte[] data)
    {
        if (SocketBridge.socket == null)
        {
            return;
        }
        if (SocketBridge.socket.error != null && SocketBridge.socket.error.Length > 0)
        {
            string value = SocketBridge.socket.error;
            SocketBridge.socket.Close();
            SocketBridge.socket = null;
            if (SocketBridge.OnError != null)
            {
                SocketBridge.OnError(value);
            }
        }
        else
        {
            SocketBridge.socket.Send(data);
        }
    }

    /// <summary>
    /// Overload doing the same as SendText.
    /// </summary>
    public static void Send(string message)
    {
        if (SocketBridge.socket == null)
        {
            return;
        }
        if (SocketBridge.socket.error != null && SocketBridge.socket.error.Length > 0)
        {
            string value = SocketBridge.socket.error;
            SocketBridge.socket.Close();
            SocketBridge.socket = null;
            if (SocketBridge.OnError != null)
            {
                SocketBridge.OnError(value);
            }
        }
        else
        {
            SocketBridge.socket.SendString(message);
        }
    }

    /// <summary>
    /// Run as a coroutine: opens the connection, then raises OnConnected, or OnError with the
    /// socket dropped. A later Connect or Disconnect abandons this one.
    /// </summary>
    public static System.Collections.IEnumerator Connect(string url)
    {
        // Any previous connection is closed first, so at most one SocketConnection is held at a
        // time.
        SocketBridge.Disconnect();
        SocketConnection connecting = new SocketConnection(url);
        // Stored before the wait so that Send and Poll calls, and a later Connect or Disconnect,
        // act on this connection while it is opening.
        SocketBridge.socket = connecting;
        yield return connecting.Connect();
        // Example: Connect("a") is waiting when Connect("b") runs; that call closes a and stores
        // b, so when a's wait ends the field holds b and a's coroutine ends without raising any
        // event.
        if (SocketBridge.socket != connecting)
        {
            yield break;
        }
        if (connecting.error != null && connecting.error.Length > 0)
        {
            string value = connecting.error;
            connecting.Close();
            SocketBridge.socket = null;
            if (SocketBridge.OnError != null)
            {
                SocketBridge.OnError(value);
            }
        }
        else if (SocketBridge.OnConnected != null)
        {
            // Handlers get the url, not a message from the server.
            SocketBridge.OnConnected(url);
        }
    }

    /// <summary>
    /// The single live connection, or null when none; every public method checks it before use.
    /// </summary>
    private static SocketConnection socket;

    /// <summary>
    /// Picks binary or text receiving in the poll methods; it is false unless set.
    /// </summary>
    private static bool binaryMode;
}
