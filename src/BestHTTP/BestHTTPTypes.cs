/*
 * Declares BestHTTP's shared callback delegates, enums and small interfaces across several
 * namespaces: request and progress callbacks, HTTP methods, protocol kinds, authentication types,
 * zlib settings, form usage, log levels and statistics flags. Nothing here runs; callers rely on
 * the explicit numeric values and the delegate signatures.
 */
using System;
using System.Collections.Generic;
using BestHTTP.Connections;

namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

    /// <summary>
    /// Backed by byte, so each method fits in one byte, with values 0 to 5.
    /// </summary>
    public enum HTTPMethods : byte
    {
        Get = 0,
        Head = 1,
        Post = 2,
        Put = 3,
        Delete = 4,
        Patch = 5,
    }

    public interface IProtocol
    {
        bool IsClosed { get; }
        void HandleEvents();
    }

    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
    /// <summary>
    /// Unlike the upload callback's long counters, these are int, so lengths above 2,147,483,647
    /// bytes cannot be reported through it.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    public enum SupportedProtocols
    {
        Unknown = 0,
        HTTP = 1,
        WebSocket = 2,
        ServerSentEvents = 3,
    }
}

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown = 0,
        Basic = 1,
        Digest = 2,
    }
}

namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0,
        BlockDone = 1,
        FinishStarted = 2,
        FinishDone = 3,
    }

    public enum CompressionMode
    {
        Compress = 0,
        Decompress = 1,
    }

    public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }

    internal enum DeflateFlavor
    {
        Store = 0,
        Fast = 1,
        Slow = 2,
    }

    public enum FlushType
    {
        None = 0,
        Partial = 1,
        Sync = 2,
        Full = 3,
        Finish = 4,
    }

    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// Members start at 1950, so default(ZlibStreamFlavor), which is 0, matches no named
        /// flavor.
        /// </summary>
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952,
    }
}

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(System.TimeSpan dif);
    }
}

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic = 0,
        UrlEncoded = 1,
        Multipart = 2,
        Unity = 3,
    }
}

namespace BestHTTP.Logger
{
    /// <summary>
    /// Levels rise from All = 0 to None = 5, so None is numerically above every other level.
    /// </summary>
    public enum Loglevels
    {
        All = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        Exception = 4,
        None = 5,
    }
}

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Members are bits 1, 2 and 4 that can be OR-combined, e.g. Connections | Cookies = 5. All =
    /// 255 sets all eight bits of the byte, including bits that no member names.
    /// </summary>
    [System.Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1,
        Cache = 2,
        Cookies = 4,
        All = 255,
    }
}
