#!/bin/bash
# Builds both programs and the stand-in, starts them on 127.0.0.1 and checks each job over HTTP.
cd "$(dirname "$0")/.."
for p in stubs 001_part/src 002_part/src; do dotnet build -v q "$p" >/dev/null || exit 1; done
pids=(); pass=0; fail=0
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
start() { (cd "$1" && exec dotnet "bin/Debug/net10.0/$2.dll" --urls "http://127.0.0.1:$3" "${@:4}") >/dev/null 2>&1 &
  pids+=($!); for i in {1..60}; do curl -so /dev/null "127.0.0.1:$3/x" && return; sleep 0.5; done; }
check() { if [ "$2" = "$3" ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL $1: got '$2'"; fi; }
get() { curl -s -w '|%{http_code}|%{content_type}' "127.0.0.1:$1"; }
start stubs stubs 5140; stub=$!
start 001_part/src 001_part 5001
start 002_part/src 002_part 5002 --ProductsUrl=http://127.0.0.1:5140/Home/products_mongo
start 002_part/src 002_part 5003 --ProductsUrl=http://127.0.0.1:5149/Home/products_mongo
check "001 six calls" "$(get 5001/)" "call 1;call 2;call 3;call 4;call 5;call 6;|200|text/plain; charset=utf-8"
check "002 welcome" "$(get 5002/)" "Welcome! Visit /callapi to trigger Task.Run async HTTP call.|200|text/plain; charset=utf-8"
check "002 products" "$(get 5002/callapi)" "$(cat stubs/products.json)|200|application/json"
r=$(get 5003/callapi); check "002 closed port" "${r:0:7}|${r#*|}" "Error: |200|application/json"
kill $stub; wait $stub 2>/dev/null
check "001 callout down" "$(get 5001/ | cut -d'|' -f2)" "500"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
