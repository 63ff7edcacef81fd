# Copies the Environment Manager licence files next to this script into the agent's licence folder.
param([string]$Destination = "$env:ProgramData\CyviVia\EnvironmentManager\Licenses")
New-Item -ItemType Directory -Force -Path $Destination | Out-Null
Get-ChildItem -Path $PSScriptRoot -Filter *.lic | Copy-Item -Destination $Destination -Force
