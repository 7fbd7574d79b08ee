namespace FilenameEnums
{
    // PlayerInfo imports this namespace; nothing in it is used yet.
    public enum FilenameId
    {
        PlayerInfo,
    }
}
