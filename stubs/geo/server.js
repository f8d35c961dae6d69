// Stand-in for the geocoder that the service asks over HTTP (getAddress.php).
// Answers GET /geo/util/getAddress.php?la=<lat>&lo=<lon> with the nearest place as plain text,
// from the offline package city-reverse-geocoder; 400 where la or lo is missing or out of range.
const http = require('http');
const crg = require('city-reverse-geocoder');

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://localhost');
  const la = url.searchParams.get('la'), lo = url.searchParams.get('lo');
  const lat = Number(la), lon = Number(lo);
  if (url.pathname !== '/geo/util/getAddress.php') {
    res.writeHead(404); return res.end();
  }
  if (!la || !lo || isNaN(lat) || isNaN(lon) || Math.abs(lat) > 90 || Math.abs(lon) > 180) {
    res.writeHead(400); return res.end('bad la/lo');
  }
  const c = crg(lat, lon)[0];
  console.log(la + ',' + lo + ' -> ' + c.city);
  res.writeHead(200, { 'Content-Type': 'text/plain; charset=utf-8' });
  res.end([c.city, c.region, c.country].join(', '));
}).listen(8081, '127.0.0.1');
