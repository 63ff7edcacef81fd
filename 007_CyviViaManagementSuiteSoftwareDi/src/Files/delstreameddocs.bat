@echo off
rem Removes the streamed documents a task left on this device: the folder named on the command line.
if "%~1"=="" exit /b 1
if exist "%~1" rd /s /q "%~1"
exit /b 0
