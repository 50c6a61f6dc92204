// Namespaces that parts above import with a using line while reading nothing from them
// (023's migrations: Code; 012/023/027: Data; 027: Search; 009: EmailModels). Each holds this
// one marker so those lines resolve.
namespace FENNOLIN.Entity.Code { public static class NamespaceMarker { } }
namespace FENNOLIN.Entity.Data { public static class NamespaceMarker { } }
namespace FENNOLIN.Entity.Search { public static class NamespaceMarker { } }
namespace FENNOLIN.Entity.EmailModels { public static class NamespaceMarker { } }
