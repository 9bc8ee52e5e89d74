// Stand-in for the Web API compression handler packages (Microsoft.AspNet.WebApi.Extensions.Compression.Server
// and System.Net.Http.Extensions.Compression.Core, not served by any registry here): compresses each
// response body with the first compressor whose encoding the request accepts.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Extensions.Compression.Core.Interfaces;

namespace System.Net.Http.Extensions.Compression.Core.Interfaces
{
    /// <summary>
    /// ServerCompressionHandler lets the inner handlers answer first, then picks a compressor from
    /// the request's Accept-Encoding entries and rewrites the body through that compressor's
    /// stream.
    /// </summary>
    public interface ICompressor
    {
        string EncodingType { get; }
        Stream CreateCompressionStream(Stream output);
    }
}

namespace System.Net.Http.Extensions.Compression.Core.Compressors
{
    public class GZipCompressor : ICompressor
    {
        public string EncodingType { get { return "gzip"; } }
        public Stream CreateCompressionStream(Stream output) { return new GZipStream(output, CompressionMode.Compress, true); }
    }

    public class DeflateCompressor : ICompressor
    {
        public string EncodingType { get { return "deflate"; } }
        public Stream CreateCompressionStream(Stream output) { return new DeflateStream(output, CompressionMode.Compress, true); }
    }
}

namespace Microsoft.AspNet.WebApi.Extensions.Compression.Server
{
    public class ServerCompressionHandler : DelegatingHandler
    {
        private readonly ICompressor[] compressors;

        public ServerCompressionHandler(params ICompressor[] compressors)
        {
            this.compressors = compressors;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken);
            var compressor = request.Headers.AcceptEncoding.Where(e => e.Quality != 0)
                .Select(e => compressors.FirstOrDefault(c => c.EncodingType.Equals(e.Value, StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault(c => c != null);
            // Bodies of any size are compressed, while the package's handler leaves those under
            // its size threshold uncompressed.
            if (compressor == null || response.Content == null || response.Content.Headers.ContentEncoding.Any())
                return response;

            var body = await response.Content.ReadAsByteArrayAsync();
            var compressed = new MemoryStream();
            using (var stream = compressor.CreateCompressionStream(compressed))
                stream.Write(body, 0, body.Length);
            var content = new ByteArrayContent(compressed.ToArray());
            foreach (var header in response.Content.Headers.Where(h => h.Key != "Content-Length"))
                content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            content.Headers.ContentEncoding.Add(compressor.EncodingType);
            response.Content = content;
            return response;
        }
    }
}
