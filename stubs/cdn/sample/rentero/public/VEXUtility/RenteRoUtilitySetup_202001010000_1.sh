#!/bin/sh
echo "Sample setup of the download server stand-in"
