# setup: installs what the build, the tests and the start need (Debian packages).
# build: the web application (with stubs/ and the filters) and the MSBuild task.
# start: serves the application at http://127.0.0.1:8080/ until stopped (Ctrl-C).
# test:  builds, starts the services, runs the tests, stops the services.
WEB := src/P/InOut/NetMvc
RUN := $(CURDIR)/.run
NGINX := nginx -c $(CURDIR)/nginx.conf -p $(RUN)/

.PHONY: setup build up down start test example

setup:
	apt-get update -q
	DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete mono-fastcgi-server4 nginx-light mariadb-server

build:
	dotnet build $(WEB)/P.InOut.NetMvc.csproj
	dotnet build src/BuildTasks/BuildTasks.csproj

example: build
	dotnet msbuild src/BuildTasks/example/Example.proj

# Starts MariaDB (loading the schema when the InOut database is missing), an SMTP server that
# prints each mail into .run/smtp.log, the Mono FastCGI server and nginx.
up:
	mkdir -p $(RUN)/tmp
	service mariadb start
	mysql -u root -e 'USE InOut' 2>/dev/null || mysql -u root < $(WEB)/App_Data/InOut.sql
	python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:25 > $(RUN)/smtp.log 2>&1 & echo $$! > $(RUN)/smtp.pid
	mono /usr/lib/mono/4.5/fastcgi-mono-server4.exe /applications=/:$(CURDIR)/$(WEB) /socket=tcp:127.0.0.1:9000 > $(RUN)/fastcgi.log 2>&1 & echo $$! > $(RUN)/fastcgi.pid
	$(NGINX)
	for i in $$(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/Home/About && exit 0; sleep 1; done; exit 1

down:
	-$(NGINX) -s stop
	-kill $$(cat $(RUN)/fastcgi.pid) $$(cat $(RUN)/smtp.pid)
	-service mariadb stop

start: build up
	@echo "Serving http://127.0.0.1:8080/ - Ctrl-C stops it."
	trap '$(MAKE) down' EXIT; trap 'exit 0' INT TERM; while true; do sleep 1; done

test: build
	$(MAKE) up
	dotnet test tests; rc=$$?; $(MAKE) down; exit $$rc
