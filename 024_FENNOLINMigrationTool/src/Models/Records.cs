namespace FENNOLIN.MigrationTool.Models
{
    // Records of the older database that the service interfaces name; no code in the sources
    // reads their fields, so they carry none.
    public class Message { }
    public class Transact { }
    public class Transmit { }
    public class TransmitAll { }
    public class UserDocument { }
    public class DocumentFolder { }
    public class Document { }
    public class DocStore { }
    public class Storage { }
    public class DelegateProfile { }
    public class PersonalFolder { }
    public class UserConfig { }
    public class DeliveryTemplate { }
    public class ExternalProfile { }
    public class InboundRoute { }
    public class History { }
    public class Notification { }
    public class Owner { }
    public class TrackRecord { }
    public class WfRender { }
    public class WfRenderJob { }
    public class UserContactGroupList { }
}
