namespace FotoviewLibrary { }
