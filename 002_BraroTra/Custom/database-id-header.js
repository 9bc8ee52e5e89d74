// Injected into the API documentation page (SwaggerConfig): puts a "dbid" box at the top of the page and adds
// its value as the API's dbid header (the database to open) to the page's requests.
(function () {
    var input = document.createElement('input');
    input.id = 'dbid';
    var label = document.createElement('label');
    label.textContent = 'Database id (dbid header): ';
    label.appendChild(input);
    document.addEventListener('DOMContentLoaded', function () {
        document.body.insertBefore(label, document.body.firstChild);
    });

    var fetch = window.fetch;
    window.fetch = function (url, options) {
        options = options || {};
        if (input.value) {
            var headers = new Headers(options.headers);
            headers.set('dbid', input.value);
            options.headers = headers;
        }
        return fetch(url, options);
    };
})();
