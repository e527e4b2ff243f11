/// <summary>
/// Clase que agrupa la información acerca del perfil recibido del servidor
/// </summary>
public class ServerEventProfileData : ServerEvent
{
    /// <summary>
    /// Profile received; message and code are inherited from ServerEvent.
    /// </summary>
    public ProfileData profile;
}
