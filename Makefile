# build: the program, the brain's stand-in (libVEXIQCDCLib.so), the download server's setup
#        stand-in (the sample catalog's .exe) and the tests.
# test:  build, then run the tests under Xvfb.
# run:   start the download server stand-in with its sample content and the program with the
#        sample brain (run/brain.txt); under Xvfb when there is no DISPLAY.
LIBDIR := $(CURDIR)/stubs/VEXIQCDCLib
LIB := $(LIBDIR)/libVEXIQCDCLib.so
SETUP := $(CURDIR)/stubs/cdn/sample/rentero/public/VEXUtility/RenteRoUtilitySetup_202001010000_1.exe
OUT := $(CURDIR)/src/bin/Debug/net48
RUN := $(CURDIR)/run
PORT ?= 8765
X := $(if $(DISPLAY),,xvfb-run -a -s "-screen 0 1024x768x24")

.PHONY: build test run

$(LIB): $(LIBDIR)/VEXIQCDCLib.c
	gcc -shared -fPIC -O2 -o $@ $< -lpthread

$(SETUP): $(CURDIR)/stubs/cdn/setup.cs
	mcs -out:$@ $<

build: $(LIB) $(SETUP)
	dotnet build src/elriLix.csproj
	dotnet build tests/elriLix.Tests/elriLix.Tests.csproj

test: build
	rm -rf $(CURDIR)/tests/run && mkdir -p $(CURDIR)/tests/run
	cd tests/run && XDG_CONFIG_HOME=$$PWD/config XDG_DATA_HOME=$$PWD/data VEXIQCDCLIB_DEVICE=$$PWD/brain.txt \
		LD_LIBRARY_PATH=$(LIBDIR) $(X) dotnet test --no-build ../elriLix.Tests/elriLix.Tests.csproj

run: build
	mkdir -p $(RUN)/config $(RUN)/data && cp -n $(LIBDIR)/brain.txt $(RUN)/brain.txt || true
	python3 stubs/cdn/cdn.py --root stubs/cdn/sample --port $(PORT) --user tester --password secret & pid=$$!; \
	sleep 2; XDG_CONFIG_HOME=$(RUN)/config cert-sync --user stubs/cdn/certs/ca.crt >/dev/null; \
	cd $(OUT) && XDG_CONFIG_HOME=$(RUN)/config XDG_DATA_HOME=$(RUN)/data VEXIQCDCLIB_DEVICE=$(RUN)/brain.txt \
		http_proxy=http://127.0.0.1:$(PORT) https_proxy=http://127.0.0.1:$(PORT) LD_LIBRARY_PATH=$(LIBDIR) \
		$(X) mono elriLix.exe; kill $$pid
