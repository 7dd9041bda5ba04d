/// <summary>
/// Six store kinds, numbered zero to five in declaration order.
/// </summary>
public enum StoreType{
    PlayStore,TStore,Olleh,SamsungApps,LGUPlus,AppStore
}
