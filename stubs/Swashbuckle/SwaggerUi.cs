// Stand-in for Swashbuckle.Core's UI side (not served by any registry here): EnableSwaggerUi and
// SwaggerUiConfig.InjectJavaScript. GET swagger/ui/index answers a plain page that lists the operations of the
// document and lets a user try one; GET swagger/ui/ext/{resourceName} answers an injected script from its
// assembly's manifest resources, which the page includes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Swashbuckle.Application
{
    /// <summary>
    /// EnableSwaggerUi maps swagger/ui/{*assetPath} to SwaggerUiHandler. The handler shares the
    /// docs config, so the page can request the document for the configured version. It also holds
    /// the InjectJavaScript resource names, which both the page's script tags and the ext/ route
    /// use.
    /// </summary>
    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        internal SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            var config = new SwaggerUiConfig();
            configure(config);
            httpConfig.Routes.MapHttpRoute("swagger_ui", "swagger/ui/{*assetPath}", null, null, new SwaggerUiHandler(docsConfig, config));
        }
    }

    public class SwaggerUiConfig
    {
        internal readonly Dictionary<string, Assembly> Scripts = new Dictionary<string, Assembly>();

        public void InjectJavaScript(Assembly resourceAssembly, string resourceName)
        {
            Scripts[resourceName] = resourceAssembly;
        }
    }

    internal class SwaggerUiHandler : HttpMessageHandler
    {
        private readonly SwaggerDocsConfig docsConfig;
        private readonly SwaggerUiConfig config;

        public SwaggerUiHandler(SwaggerDocsConfig docsConfig, SwaggerUiConfig config)
        {
            this.docsConfig = docsConfig;
            this.config = config;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            string assetPath = request.GetRouteData().Values["assetPath"] as string;
            Assembly assembly;
            if (assetPath == "index")
                return Answer(Page(), "text/html");
            if (assetPath != null && assetPath.StartsWith("ext/") && config.Scripts.TryGetValue(assetPath.Substring(4), out assembly))
            {
                using (var stream = assembly.GetManifestResourceStream(assetPath.Substring(4)))
                using (var reader = new System.IO.StreamReader(stream))
                    return Answer(reader.ReadToEnd(), "application/javascript");
            }
            // Only index and injected scripts are served here; Swashbuckle also serves the stock
            // swagger-ui scripts and styles, which this page does not load.
            return Task.FromResult(request.CreateResponse(HttpStatusCode.NotFound));
        }

        private static Task<HttpResponseMessage> Answer(string text, string mediaType)
        {
            return Task.FromResult(new HttpResponseMessage { Content = new StringContent(text, Encoding.UTF8, mediaType) });
        }

        private string Page()
        {
            string scripts = string.Concat(config.Scripts.Keys.Select(name => "<script src=\"ext/" + WebUtility.HtmlEncode(name) + "\"></script>\n"));
            return @"<!DOCTYPE html>
<html>
<head>
<meta charset=""utf-8"">
<title>API documentation</title>
<style>
body { font-family: sans-serif; margin: 1em 2em; }
form { border: 1px solid #ccc; margin: .5em 0; padding: .5em; }
h3 { margin: 0; font-size: 1em; } label { display: block; margin: .2em 0; } textarea { width: 40em; height: 4em; }
pre { background: #f4f4f4; white-space: pre-wrap; margin: .3em 0; }
</style>
" + scripts + @"</head>
<body>
<div id=""api""></div>
<script>
var docsUrl = '../docs/' + encodeURIComponent(" + JsonString(docsConfig.Info.Version) + @");
function element(tag, text) { var e = document.createElement(tag); if (text) e.textContent = text; return e; }
// Fetched synchronously, so the operations are on the page when it has loaded.
var request = new XMLHttpRequest();
request.open('GET', docsUrl, false);
request.send();
(function (doc) {
  var root = document.getElementById('api');
  document.title = doc.info.title;
  root.appendChild(element('h1', doc.info.title + ' ' + doc.info.version));
  root.appendChild(element('p', doc.info.description));
  Object.keys(doc.paths).forEach(function (path) {
    Object.keys(doc.paths[path]).forEach(function (method) {
      var operation = doc.paths[path][method], form = element('form'), output = element('pre');
      form.appendChild(element('h3', method.toUpperCase() + ' ' + path));
      if (operation.summary) form.appendChild(element('div', operation.summary));
      (operation.parameters || []).forEach(function (parameter) {
        var label = element('label', parameter.name + ' (' + parameter.in + ') ');
        var input = element(parameter.in === 'body' ? 'textarea' : 'input');
        input.name = parameter.name;
        input.placeholder = parameter.schema && parameter.schema.$ref ? parameter.schema.$ref.replace('#/definitions/', '') : (parameter.type || '');
        label.appendChild(input);
        form.appendChild(label);
      });
      var button = element('button', 'Try it out');
      form.appendChild(button);
      form.appendChild(output);
      form.onsubmit = function (e) {
        e.preventDefault();
        var url = doc.basePath.replace(/\/$/, '') + path, query = [], options = { method: method.toUpperCase(), headers: {} };
        (operation.parameters || []).forEach(function (parameter) {
          var value = form.elements[parameter.name].value;
          if (parameter.in === 'path') url = url.replace('{' + parameter.name + '}', encodeURIComponent(value));
          else if (parameter.in === 'query') { if (value !== '') query.push(encodeURIComponent(parameter.name) + '=' + encodeURIComponent(value)); }
          else { options.body = value; options.headers['Content-Type'] = 'application/json'; }
        });
        fetch(url + (query.length ? '?' + query.join('&') : ''), options).then(function (r) {
          return r.text().then(function (text) { output.textContent = r.status + ' ' + r.statusText + '\n' + text; });
        }, function (error) { output.textContent = String(error); });
      };
      root.appendChild(form);
    });
  });
})(JSON.parse(request.responseText));
</script>
</body>
</html>
";
        }

        private static string JsonString(string text)
        {
            return Newtonsoft.Json.JsonConvert.ToString(text).Replace("</", "<\\/");
        }
    }
}
