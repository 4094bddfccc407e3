/*
 * Fixed Guids naming the kinds of property, each created once and returned by its getter.
 * PropertyData and PropertyAttribute default to Normal, and RepositoryPropertyAttribute reports
 * Repository.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public static class PropertyTypes
    {
        private static readonly Guid _normal = new Guid("1ABC00AF-E6FA-4F60-8463-0B617C99C1FE");
        public static Guid Normal => _normal;

        private static readonly Guid _repository = new Guid("7F84516D-E29A-448B-9D38-2624C5CF6BA4");
        public static Guid Repository => _repository;

        private static readonly Guid _dependsOnItem = new Guid("E7A838B5-93A9-4BA2-B75A-776B8B88D64A");
        public static Guid DependsOnItem => _dependsOnItem;
    }
}
