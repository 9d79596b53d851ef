GTK = $(shell pkg-config --libs gtk-sharp-2.0)

build/Launcher.exe: $(wildcard src/*.cs src/*/*.cs) src/launcherback.png build/webkit-sharp.dll
	mcs -target:winexe -out:$@ $(GTK) -r:Mono.Posix -r:build/webkit-sharp.dll \
		-resource:src/launcherback.png,MarbleArena2.launcherback.png $(filter %.cs,$^)

build/webkit-sharp.dll: stubs/WebKit.cs
	mkdir -p build
	mcs -target:library -out:$@ $(GTK) $<

build/Tests.dll: $(wildcard tests/*.cs) build/Launcher.exe
	mcs -target:library -out:$@ $(GTK) $(shell pkg-config --libs nunit) -r:Mono.Posix \
		-r:build/Launcher.exe -r:build/webkit-sharp.dll $(filter %.cs,$^)

run: build/Launcher.exe
	cd stubs && mono ../build/Launcher.exe

test: build/Tests.dll
	xvfb-run -a nunit-console -nologo -noshadow -noresult build/Tests.dll

clean:
	rm -rf build

.PHONY: run test clean
