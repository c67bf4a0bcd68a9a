; Response file of the utilities uninstall (read by the Setup.exe stand-in)
[Registry]
Key=SOFTWARE\FenmeNo Systems\FenmeNo Kiaro
Values=KMU Version,KUI Version
