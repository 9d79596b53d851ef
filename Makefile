GTK = $(shell pkg-config --libs gtk-sharp-2.0)
HOSTS_LINE = 127.0.0.1 www.game-launcher.example
SERVER = python3 -m http.server 80 --bind 127.0.0.1 --directory stubs/www

build/Launcher.exe: $(wildcard src/*.cs src/*/*.cs) src/launcherback.png build/webkit-sharp.dll
	mcs -target:winexe -out:$@ $(GTK) -r:Mono.Posix -r:build/webkit-sharp.dll \
		-resource:src/launcherback.png,MarbleArena2.launcherback.png $(filter %.cs,$^)

build/webkit-sharp.dll: stubs/WebKit.cs
	mkdir -p build
	mcs -target:library -out:$@ $(GTK) $<

build/Tests.dll: $(wildcard tests/*.cs) build/Launcher.exe
	mcs -target:library -out:$@ $(GTK) $(shell pkg-config --libs nunit) -r:Mono.Posix \
		-r:build/Launcher.exe -r:build/webkit-sharp.dll $(filter %.cs,$^)

hosts:
	grep -qxF '$(HOSTS_LINE)' /etc/hosts || echo '$(HOSTS_LINE)' >> /etc/hosts

run: build/Launcher.exe hosts
	$(SERVER) & server=$$!; (cd stubs && mono ../build/Launcher.exe); kill $$server

test: build/Tests.dll hosts
	$(SERVER) & server=$$!; xvfb-run -a nunit-console -nologo -noshadow -noresult build/Tests.dll; \
		status=$$?; kill $$server; exit $$status

.PHONY: hosts run test
