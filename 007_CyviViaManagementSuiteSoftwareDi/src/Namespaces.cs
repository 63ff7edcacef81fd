// Namespaces the files import that hold no type the code uses: declared here, empty, so the imports compile
// without a placeholder type in another assembly.
namespace CyviVia.ManagementSuite.AgentBehavior { }
