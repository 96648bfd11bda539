namespace WelraNix.FileLoader
{
public struct FileMetadata
{
    public string setId;
    public string absolutePath;
    public string relativePath;
}
}
