# Builds the native SDK stand-ins: make -f stubs/native.mk OUT=<dir>  ->  <dir>/lib<Name>.so
OUT ?= .
SRC := $(dir $(lastword $(MAKEFILE_LIST)))
NAMES := DragonflyComm WxpayFaceSDK stp_shared FaceCapture FacePortal

all: $(NAMES:%=$(OUT)/lib%.so)

.SECONDEXPANSION:
$(OUT)/lib%.so: $(SRC)$$*/$$*.c
	@mkdir -p $(OUT)
	gcc -shared -fPIC -pthread -O2 -Wall -o $@ $<

.PHONY: all
