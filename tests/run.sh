#!/usr/bin/env bash
# Builds the program and runs it against the stand-in data host (stubs/datahost.py), comparing its output.
set -e
cd "$(dirname "$0")/.."
dotnet build -nologo -v q
unset no_proxy NO_PROXY
data=$(mktemp -d)
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
python3 stubs/datahost.py "$port" "$data" 2>/dev/null &
host=$!
trap 'kill $host; rm -rf "$data"' EXIT
until python3 -c "import socket; socket.create_connection(('127.0.0.1', $port))" 2>/dev/null; do sleep 0.1; done
passed=0 failed=0

# check NAME EXPECTED [FILTER]: runs the program and compares its whole output, after the sed FILTER.
check() {
    actual=$(http_proxy=http://127.0.0.1:$port mono bin/Debug/net48/Program.exe | sed -E "${3:-}")
    if [ "$actual" = "$2" ]; then
        passed=$((passed + 1))
    else
        failed=$((failed + 1)); printf 'FAIL %s\n--- expected\n%s\n--- actual\n%s\n' "$1" "$2" "$actual"
    fi
}

cat > "$data/pizzas.json" <<'JSON'
[{"toppings": ["cheese", "bacon"]}, {"toppings": ["pepperoni"]}, {"toppings": ["bacon", "cheese"]},
 {"toppings": []}, {"toppings": ["pepperoni"]}, {"toppings": ["cheese", "bacon"]}]
JSON
check report "Hello World!
bacon, cheese -> 1 -> 3
pepperoni -> 2 -> 2
 -> 3 -> 1
ALL Done"

# 20 combinations d1..d20 on two pizzas each, s1 and s2 on one each; order among equal counts is not fixed.
python3 -c 'import json; print(json.dumps([{"toppings": ["d%d" % i]} for i in range(1, 21)] * 2 + [{"toppings": ["s1"]}, {"toppings": ["s2"]}]))' > "$data/pizzas.json"
check top-20 "Hello World!
$(for i in $(seq 1 20); do echo "d -> $i -> 2"; done)
ALL Done" 's/^d[0-9]+ -> /d -> /'

rm "$data/pizzas.json"
check error "Hello World!
The remote server returned an error: (404) Not Found."

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
