namespace ZentaRa.Tests { }
