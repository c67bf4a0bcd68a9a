; Response file of the media manager uninstall (read by the Setup.exe stand-in)
[Registry]
Key=SOFTWARE\FenmeNo Systems\FenmeNo Media
Values=Version
