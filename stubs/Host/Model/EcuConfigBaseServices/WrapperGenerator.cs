// Stand-in for the host application's wrapper generator, written for this project: it reads a module
// definition file and emits at run time (System.Reflection.Emit) a module class implementing the
// requested interface, with one property per container and parameter of the definition.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Linq;
using torneTec.CmnEcuConfigBaseServices.Messages;
using torneTec.SystemDesk.Core;

namespace torneTec.CmnEcuConfigBaseServices
{
    /// <summary>
    /// A container of a module definition: its parameters and sub-containers.
    /// </summary>
    internal class ContainerDefinition
    {
        public ContainerDefinition()
        {
            Parameters = new List<ParameterDefinition>();
            Containers = new List<ContainerDefinition>();
        }

        public string Name { get; set; }

        /// <summary>
        /// True for a list of containers, false for a single container existing from the start.
        /// </summary>
        public bool Multiple { get; set; }

        /// <summary>
        /// True when only the interface declares it: kept in memory, never imported or exported.
        /// </summary>
        public bool Missing { get; set; }

        public List<ParameterDefinition> Parameters { get; private set; }

        public List<ContainerDefinition> Containers { get; private set; }

        /// <summary>
        /// The interface the generated class implements, or null for definition-only containers.
        /// </summary>
        public Type Interface { get; set; }

        public Type RuntimeType { get; set; }

        /// <summary>
        /// The element type of the list holding containers of this definition.
        /// </summary>
        public Type ElementType { get; set; }

        /// <summary>
        /// Reads a &lt;Container&gt; (or the &lt;ModuleDefinition&gt;) element.
        /// </summary>
        public static ContainerDefinition Parse(XElement element, string name)
        {
            var definition = new ContainerDefinition { Name = name, Multiple = (string)element.Attribute("multiple") == "true" };
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName == "Container")
                {
                    definition.Containers.Add(Parse(child, (string)child.Attribute("name")));
                }
                else
                {
                    definition.Parameters.Add(new ParameterDefinition
                    {
                        Name = (string)child.Attribute("name"),
                        Kind = child.Name.LocalName,
                        Optional = (string)child.Attribute("optional") == "true",
                        Default = (string)child.Attribute("default"),
                        Literals = ((string)child.Attribute("literals") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    });
                }
            }

            return definition;
        }
    }

    /// <summary>
    /// A parameter of a module definition: String, Reference, Integer, Float, Boolean or Enum.
    /// </summary>
    internal class ParameterDefinition
    {
        public string Name { get; set; }

        public string Kind { get; set; }

        public bool Optional { get; set; }

        public string Default { get; set; }

        public string[] Literals { get; set; }

        public bool Missing { get; set; }

        /// <summary>
        /// The type of the generated property.
        /// </summary>
        public Type Type { get; set; }

        public object DefaultValue()
        {
            if (Default != null)
            {
                return Parse(Default);
            }

            return Type.IsValueType && Nullable.GetUnderlyingType(Type) == null ? Activator.CreateInstance(Type) : null;
        }

        /// <summary>
        /// The stored text as a value of the property type.
        /// </summary>
        public object Parse(string text)
        {
            Type type = Nullable.GetUnderlyingType(Type) ?? Type;
            if (text == null || type == typeof(string))
            {
                return text;
            }

            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value as stored text.
        /// </summary>
        public static string Format(object value)
        {
            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }

            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : (value == null ? null : value.ToString());
        }
    }

    /// <summary>
    /// Creates module wrappers from module definition files.
    /// </summary>
    public static class WrapperGenerator
    {
        private static readonly Dictionary<string, Tuple<ContainerDefinition, List<IMessage>>> generated =
            new Dictionary<string, Tuple<ContainerDefinition, List<IMessage>>>();

        private static ModuleBuilder moduleBuilder;

        private static int generationCount;

        /// <summary>
        /// An instance of a class generated from the definition that definitionReference names in
        /// definitionFilename, deriving from Module and implementing moduleInterface; null (with
        /// messages) when the definition cannot be read. What the definition lacks of the
        /// interface is listed in the messages.
        /// </summary>
        public static object CreateNewModuleClass(string definitionFilename, string definitionReference, Type moduleInterface,
            ModuleManager moduleManager, out List<IMessage> messages)
        {
            messages = new List<IMessage>();
            Tuple<ContainerDefinition, List<IMessage>> entry;
            lock (generated)
            {
                string key = definitionFilename + "|" + definitionReference + "|" + moduleInterface.AssemblyQualifiedName;
                if (!generated.TryGetValue(key, out entry))
                {
                    var generationMessages = new List<IMessage>();
                    ContainerDefinition root = Generate(definitionFilename, definitionReference, moduleInterface, generationMessages);
                    entry = Tuple.Create(root, generationMessages);
                    if (root != null)
                    {
                        generated[key] = entry;
                    }
                }
            }

            messages.AddRange(entry.Item2);
            if (entry.Item1 == null)
            {
                return null;
            }

            var module = (Module)Activator.CreateInstance(entry.Item1.RuntimeType);
            module.ShortName = entry.Item1.Name;
            module.DefinitionReference = definitionReference;
            module.Initialize(entry.Item1);
            module.SetModuleManager(moduleManager);
            return module;
        }

        private static ContainerDefinition Generate(string file, string reference, Type moduleInterface, List<IMessage> messages)
        {
            if (!typeof(IModule).IsAssignableFrom(moduleInterface))
            {
                messages.Add(new ConfigurationMessage(Severity.Error, moduleInterface + " is not a module interface."));
                return null;
            }

            if (file == null || !File.Exists(file))
            {
                messages.Add(new ConfigurationMessage(Severity.Error, "Module definition file not found: " + file));
                return null;
            }

            XElement element = XDocument.Load(file).Root;
            if ((string)element.Attribute("path") != reference)
            {
                messages.Add(new ConfigurationMessage(Severity.Error, file + " does not define the module " + reference));
                return null;
            }

            if (moduleBuilder == null)
            {
                AssemblyBuilder assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("torneTec.GeneratedWrappers"), AssemblyBuilderAccess.Run);
                moduleBuilder = assembly.DefineDynamicModule("torneTec.GeneratedWrappers");
            }

            ContainerDefinition root = ContainerDefinition.Parse(element, reference.Substring(reference.LastIndexOf('/') + 1));
            string typeName = string.Format(CultureInfo.InvariantCulture, "torneTec.Generated.W{0}{1}", ++generationCount, reference.Replace('/', '_'));
            root.RuntimeType = BuildType(root, moduleInterface, typeof(Module), typeName, reference, messages);
            return root;
        }

        /// <summary>
        /// Emits the class of one container definition (its sub-containers first).
        /// </summary>
        private static Type BuildType(ContainerDefinition definition, Type contract, Type baseType, string typeName, string reference, List<IMessage> messages)
        {
            var declared = new Dictionary<string, PropertyInfo>();
            if (contract != null)
            {
                foreach (PropertyInfo property in new[] { contract }.Concat(contract.GetInterfaces()).Where(i => !i.IsAssignableFrom(baseType)).SelectMany(i => i.GetProperties()))
                {
                    declared[property.Name] = property;
                    bool multiple;
                    Type element = ContainerElement(property.PropertyType, out multiple);
                    string lack = null;
                    if (element != null)
                    {
                        ContainerDefinition child = definition.Containers.FirstOrDefault(c => c.Name == property.Name);
                        if (child == null)
                        {
                            child = new ContainerDefinition { Name = property.Name, Missing = true };
                            definition.Containers.Add(child);
                            lack = "container";
                        }

                        child.Multiple = multiple;
                        child.Interface = element;
                    }
                    else if (!definition.Parameters.Any(p => p.Name == property.Name))
                    {
                        definition.Parameters.Add(new ParameterDefinition { Name = property.Name, Missing = true, Type = property.PropertyType });
                        lack = "parameter";
                    }
                    else
                    {
                        definition.Parameters.First(p => p.Name == property.Name).Type = property.PropertyType;
                    }

                    if (lack != null && !definition.Missing)
                    {
                        messages.Add(new ConfigurationMessage(Severity.Warning, string.Format("The module definition {0} lacks the {1} {2} of {3}; it is kept in memory only.",
                            reference, lack, property.Name, contract.Name)));
                    }
                }
            }

            TypeBuilder type = moduleBuilder.DefineType(typeName, TypeAttributes.Public | TypeAttributes.Class, baseType);
            if (contract != null)
            {
                foreach (Type implemented in new[] { contract }.Concat(contract.GetInterfaces()).Where(i => !i.IsAssignableFrom(baseType)))
                {
                    type.AddInterfaceImplementation(implemented);
                }
            }

            type.DefineDefaultConstructor(MethodAttributes.Public);
            foreach (ContainerDefinition child in definition.Containers)
            {
                child.Missing |= definition.Missing;
                child.RuntimeType = BuildType(child, child.Interface, typeof(ContainerBase), typeName + "_" + child.Name, reference, messages);
                child.ElementType = child.Interface ?? child.RuntimeType;
                Type propertyType = child.Multiple ? typeof(IContainers<>).MakeGenericType(child.ElementType) : child.ElementType;
                DefineProperty(type, child.Name, propertyType, false, Declared(declared, child.Name));
            }

            foreach (ParameterDefinition parameter in definition.Parameters)
            {
                parameter.Missing |= definition.Missing;
                parameter.Type = parameter.Type ?? ParameterType(parameter, typeName);
                DefineProperty(type, parameter.Name, parameter.Type, true, Declared(declared, parameter.Name));
            }

            return type.CreateType();
        }

        private static PropertyInfo Declared(Dictionary<string, PropertyInfo> declared, string name)
        {
            PropertyInfo property;
            return declared.TryGetValue(name, out property) ? property : null;
        }

        /// <summary>
        /// The element interface when the type is IContainers&lt;T&gt; (multiple) or a container
        /// interface (single); else null.
        /// </summary>
        private static Type ContainerElement(Type type, out bool multiple)
        {
            multiple = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IContainers<>);
            if (multiple)
            {
                return type.GetGenericArguments()[0];
            }

            return typeof(IModuleContainer).IsAssignableFrom(type) ? type : null;
        }

        /// <summary>
        /// The property type of a definition-only parameter; Enum parameters get an emitted enum.
        /// </summary>
        private static Type ParameterType(ParameterDefinition parameter, string typeName)
        {
            switch (parameter.Kind)
            {
                case "Integer":
                    return parameter.Optional ? typeof(long?) : typeof(long);
                case "Float":
                    return parameter.Optional ? typeof(double?) : typeof(double);
                case "Boolean":
                    return parameter.Optional ? typeof(bool?) : typeof(bool);
                case "Enum":
                    EnumBuilder enumeration = moduleBuilder.DefineEnum(typeName + "_Enum" + parameter.Name, TypeAttributes.Public, typeof(int));
                    for (int i = 0; i < parameter.Literals.Length; i++)
                    {
                        enumeration.DefineLiteral(parameter.Literals[i], i);
                    }

                    return enumeration.CreateType();
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Emits a property reading and writing ContainerBase's value store; it implements the
        /// interface property when one is declared.
        /// </summary>
        private static void DefineProperty(TypeBuilder type, string name, Type propertyType, bool writable, PropertyInfo declared)
        {
            MethodAttributes attributes = MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
            if (declared != null)
            {
                attributes |= MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.NewSlot;
            }

            PropertyBuilder property = type.DefineProperty(name, PropertyAttributes.None, propertyType, null);
            MethodBuilder getter = type.DefineMethod("get_" + name, attributes, propertyType, Type.EmptyTypes);
            ILGenerator il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldstr, name);
            il.Emit(OpCodes.Call, typeof(ContainerBase).GetMethod("GetValue", BindingFlags.Instance | BindingFlags.NonPublic));
            il.Emit(propertyType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, propertyType);
            il.Emit(OpCodes.Ret);
            property.SetGetMethod(getter);
            if (declared != null)
            {
                type.DefineMethodOverride(getter, declared.GetGetMethod());
            }

            if (writable)
            {
                MethodBuilder setter = type.DefineMethod("set_" + name, attributes, null, new[] { propertyType });
                il = setter.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldstr, name);
                il.Emit(OpCodes.Ldarg_1);
                if (propertyType.IsValueType)
                {
                    il.Emit(OpCodes.Box, propertyType);
                }

                il.Emit(OpCodes.Call, typeof(ContainerBase).GetMethod("SetValue", BindingFlags.Instance | BindingFlags.NonPublic));
                il.Emit(OpCodes.Ret);
                property.SetSetMethod(setter);
                if (declared != null && declared.GetSetMethod() != null)
                {
                    type.DefineMethodOverride(setter, declared.GetSetMethod());
                }
            }
        }
    }
}
