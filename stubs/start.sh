#!/usr/bin/env bash
# Builds Solar Weather and runs it on the PSM stand-in: commands on standard input, the screen on standard output.
# The weather and mail stand-in server runs on 127.0.0.1 behind http_proxy while the program runs.
# PSM_LANGUAGE, PSM_LOCATION and PSM_CAMERAS are passed on as they are set.
set -e
cd "$(dirname "$0")/.."
port=${WEATHER_SERVER_PORT:-18080}
dotnet build src/SolarWeather.csproj -nologo -v q >&2
dotnet build stubs/WeatherServer/WeatherServer.csproj -nologo -v q >&2
dotnet stubs/WeatherServer/bin/Debug/net10.0/WeatherServer.dll "$port" stubs/WeatherServer/places.json stubs/outbox.txt &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 100); do
	(exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break
	sleep 0.1
done
http_proxy=http://127.0.0.1:$port dotnet src/bin/Debug/net10.0/SolarWeather.dll
